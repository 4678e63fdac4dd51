/*
 * Packs a two-digit number into one BCD byte: 25 becomes 0x25.
 */
namespace HID_PnP_Demo.Entity
{
    class BCDconvert
    {
        public static byte ToBCD(int number)
        {
            return checked((byte)(((byte)(number / 10) << 4) + (byte)(number % 10)));
        }
    }
}
