using System;
using System.Data;
using System.Windows.Forms;
using HID_PnP_Demo.Common;
using System.Data.OleDb;
using HID_PnP_Demo.Entity;

namespace HID_PnP_Demo
{
    //Jupiter Command 
    public class CommandJupiterWrite
    {
        //Command to set or get data.
        public static string CommandTypeReadTitle = "ReadTitle";
        public static string CommandTypeReadRecord = "ReadRecord";
        public static string CommandTypeSetID = "SetID";
        public static string CommandTypeClearRecord = "ClearRecord";

        //The front numbers of hte commands.
        private static byte READIDITEM = 0x01;
        private static byte READRECORD = 0x02;
        private static byte SETID = 0x03;
        private static byte CLEARRECORD = 0x04;

        /// <summary>
        /// One buffer is reused by every call and never cleared, so bytes set by an earlier command
        /// stay in place, and each caller gets the same array back. Byte 0 is never written here.
        /// </summary>
        private byte[] CommandWrite = new byte[65];    //The final command will send to the device , save in the byte[]

        //The constructor of the JupiterWrite, to  init the CommadWrite, parameter : none ; return : None
        public CommandJupiterWrite()
        {
        }

        //Get the commad write, parameter : the string type of the command , the first parameter, the second parameter, return : byte[], the junpter write command.
        public byte[] GetCommandWrite(string commandType, byte IndexTitleOrIndexRecordColumOrID1, byte IndexRecord1ID2, byte IndexRecord2OrID3, int intIndexOfRecord)
        {
            // The time is read once so that all date and time bytes come from the same instant.
            DateTime vTime = DateTime.Now;
            int intYear = vTime.Year;
            int intMonth = vTime.Month;
            int intDay = vTime.Day;
            int intHour = vTime.Hour;
            int intMinute = vTime.Minute;
            int intSecond = vTime.Second;
            // GetWeek matches the English DayOfWeek names, giving Monday 1 through Sunday 7.
            byte byteWeekday = GetWeek(vTime.DayOfWeek.ToString());
            // Two-digit year, for example 2024 becomes 24. The byte cast holds only for years 2000
            // to 2255.
            intYear -= 2000;

            // The comparisons are exact and case-sensitive. An unknown type leaves the buffer as
            // it was, and a null type throws.
            if (commandType.Equals(CommandTypeReadTitle))
            {
                CommandWrite[1] = READIDITEM;
                CommandWrite[2] = (IndexTitleOrIndexRecordColumOrID1);
                CommandWrite[3] = (byte)intYear;
                CommandWrite[4] = (byte)intMonth;
                CommandWrite[5] = (byte)intDay;
                CommandWrite[6] = (byte)intHour;
                CommandWrite[7] = (byte)intMinute;
                CommandWrite[8] = (byte)intSecond;
                CommandWrite[9] = byteWeekday;
            }
            if (commandType.Equals(CommandTypeReadRecord))
            {
                // On a little-endian machine index 0 is the low byte. For example, 300 (0x012C)
                // gives 0x2C here and 0x01 below. Indexes above 65535 lose their upper bytes, and
                // the values passed in for these two parameters are ignored.
                IndexRecord1ID2 = (BitConverter.GetBytes(intIndexOfRecord))[0];           //Index of the low byte
                IndexRecord2OrID3 = (BitConverter.GetBytes(intIndexOfRecord))[1];         //Index of the high byte
                CommandWrite[1] = READRECORD;
                CommandWrite[2] = (IndexTitleOrIndexRecordColumOrID1);
                // High byte first, so 300 is sent as 0x01 then 0x2C.
                CommandWrite[3] = IndexRecord2OrID3;
                CommandWrite[4] = IndexRecord1ID2;
            }
            if (commandType.Equals(CommandTypeSetID))
            {
                CommandWrite[1] = SETID;
                CommandWrite[2] = (IndexTitleOrIndexRecordColumOrID1);
                CommandWrite[3] = (IndexRecord1ID2);              //id byte 1
                CommandWrite[4] = (IndexRecord2OrID3);              //id byte 2
            }
            if (commandType.Equals(CommandTypeClearRecord))
            {
                // Only the command byte is set; the rest of the buffer keeps whatever the previous
                // command wrote.
                CommandWrite[1] = CLEARRECORD;
            }
            return CommandWrite;
        }

        //Get Current Weekday, parameter : the weekday name in string, return : byte, the weekday
        public byte GetWeek(string weekName)
        {
            // Any name not listed returns 0.
            byte _resultWeek = 0;
            switch (weekName)
            {
                // Sunday is 7 here, not 0 as in DayOfWeek.
                case "Sunday":
                    _resultWeek = 0x07;
                    break;
                case "Monday":
                    _resultWeek = 0x01;
                    break;
                case "Tuesday":
                    _resultWeek = 0x02;
                    break;
                case "Wednesday":
                    _resultWeek = 0x03;
                    break;
                case "Thursday":
                    _resultWeek = 0x04;
                    break;
                case "Friday":
                    _resultWeek = 0x05;
                    break;
                case "Saturday":
                    _resultWeek = 0x06;
                    break;
                default:
                    break;
            }
            return _resultWeek;
        }
    }
}
