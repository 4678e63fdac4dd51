using System;
using System.IO;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HID_PnP_Demo.Tests
{
    // Builds title blocks, records and device images from the offsets the decoders read.
    static class Images
    {
        // Title: record count in bytes 2-3, the device ID from byte 4, the show flags (1,1,0,...),
        // the calibration date 2024-01-10 and the first field title "Plate".
        public static byte[] Title(int count, byte[] id, int flagsAt, int caliAt, int title1At)
        {
            byte[] title = new byte[1024];
            title[2] = (byte)(count >> 8);
            title[3] = (byte)count;
            id.CopyTo(title, 4);
            title[flagsAt] = 1;
            title[flagsAt + 1] = 1;
            new byte[] { 0x24, 0x01, 0x10 }.CopyTo(title, caliAt);
            Encoding.ASCII.GetBytes("Plate").CopyTo(title, title1At);
            return title;
        }

        // Record: number in bytes 3-4, taken 2024-03-15 10:20:30, unit mg/L, 0.250, 25 degrees,
        // mode Refuse, calibration 2024-01-10, fields "AB123CD" and "Main St".
        public static byte[] Record(int index, int recordCaliAt)
        {
            byte[] record = new byte[256];
            record[3] = (byte)(index >> 8);
            record[4] = (byte)index;
            new byte[] { 0x24, 0x03, 0x15, 0x10, 0x20, 0x30, 0x01, 0x02, 0x50 }.CopyTo(record, 5);
            record[15] = 25;
            record[18] = 0x02;
            new byte[] { 0x24, 0x01, 0x10 }.CopyTo(record, recordCaliAt);
            Encoding.ASCII.GetBytes("AB123CD").CopyTo(record, 51);
            Encoding.ASCII.GetBytes("Main St").CopyTo(record, 72);
            return record;
        }

        // A DataTypeMercury device image with the given ID and records 1..count
        public static string Device(byte[] id, int count)
        {
            MemoryStream image = new MemoryStream();
            image.Write(Title(count, id, 8, 18, 21), 0, 1024);
            for (int i = 1; i <= count; i++)
            {
                image.Write(Record(i, 48), 0, 256);
            }
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, image.ToArray());
            return file;
        }
    }
}
