/*
 * Holds one decoded title block or test record, along with helpers that its device-specific
 * subclasses share. A subclass decodes raw bytes through initTitle or initRecord into the
 * V-prefixed fields. MainForm clones the instance that decoded the title once per record, so each
 * record keeps its own fields. The byte arrays keep the raw slices, while the V fields are what
 * the grid, the CSV file and the store read. InsertOrUpdateData writes the decoded fields to table
 * tb1.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;

namespace HID_PnP_Demo
{
    /// <summary>
    /// Base of the record decoders: the raw bytes and decoded values of one title block or one
    /// test record, and the helpers the decoders share.
    /// </summary>
    abstract class MachineAlcoholeTest
    {
        //Raw bytes as read from the device
        public byte[] datetime, unitCode, Alcohol, Temperature, TestModle, TestType, CalibrationTime, DeviceID, isTitleShow;
        public byte[] Feiled1, Feiled2, Feiled3, Feiled4, Feiled5, Feiled6, Feiled7, Feiled8, Feiled9, Feiled10;
        public byte[] Feiled1Value, Feiled2Value, Feiled3Value, Feiled4Value, Feiled5Value, Feiled6Value, Feiled7Value, Feiled8Value, Feiled9Value, Feiled10Value;

        //Decoded values
        public int VRecordIndex, recordCount, VTemperature;
        public double VAlcohol;
        public DateTime Vdatetime, VCalibrationTime;
        public string VDeviceID, VunitCode, vAlcoholString, v1AlcoholString, VtemperatureString, VTestModle, VGPSLO, VGPSLA;
        public string VFeiled1, VFeiled2, VFeiled3, VFeiled4, VFeiled5, VFeiled6, VFeiled7, VFeiled8, VFeiled9, VFeiled10;
        public string VFeiled1Value, VFeiled2Value, VFeiled3Value, VFeiled4Value, VFeiled5Value, VFeiled6Value, VFeiled7Value, VFeiled8Value, VFeiled9Value, VFeiled10Value;

        public abstract object Clone();
        public abstract void initRecord(byte[] initalData, string caliTime);
        public abstract void initTitle(byte[] initalData);
        public abstract bool UpdateTitle();
        /// <summary>
        /// Fills headerline with one title per grid slot; MainForm makes a column only for slots
        /// left non-null.
        /// </summary>
        public abstract void getAllHeaderLineText(ref string[] headerline);
        /// <summary>
        /// MainForm passes the start and end dates as yyyy-MM-dd text, with the end one day past
        /// the chosen date, and the text of txtSN as snNumber.
        /// </summary>
        public abstract void getQueryData(string startTime, string endTime, string snNumber, ref List<MachineAlcoholeTest> Result, ref string[] titles);

        //Two bytes, big-endian, to an Int16 value; false and the value left alone when it does not fit
        protected bool BytesToInt16(ref int value, byte[] bytes)
        {
            // Needs at least two bytes and reads only the first two. Example: 0x12, 0x34 gives
            // 0x1234 = 4660, while 0x80, 0x00 gives 32768, which is above 32767, so false is
            // returned and value keeps its old number.
            int result = (bytes[0] << 8) | bytes[1];
            if (result > Int16.MaxValue)
            {
                return false;
            }
            value = result;
            return true;
        }

        //Cuts the text at its first NUL
        protected void RemoveStringBehindZero(ref string text)
        {
            // Example: AB12 followed by two NULs becomes AB12; text with no NUL is kept whole.
            int zero = text.IndexOf('\0');
            if (zero >= 0)
            {
                text = text.Substring(0, zero);
            }
        }

        //Doubles single quotes so the text can stand inside a '...' SQL literal
        protected void ReplaceAccessSPCharactors(ref string text)
        {
            text = ReplaceAccessSPCharactors(text);
        }

        protected string ReplaceAccessSPCharactors(string text)
        {
            // Example: O'Neil becomes O''Neil; null passes through unchanged.
            return text == null ? null : text.Replace("'", "''");
        }

        //The temperature as VTemperature holds it (little-endian), as text
        protected string getTemperature(byte low, byte high)
        {
            // BitConverter uses the machine's byte order, low byte first on little-endian
            // hardware. Example: low 25, high 0 gives "25", and low 0x2C, high 0x01 gives "300".
            return BitConverter.ToUInt16(new byte[] { low, high }, 0).ToString();
        }

        //Writes the decoded record to tb1; a record already stored for the same device, number and time is updated
        protected void InsertOrUpdateData(string caliTime)
        {
            // The lookup and the insert use the same text form of the time, so a record read again
            // finds its earlier row and is updated rather than added twice.
            string dateTime = Vdatetime.ToString("yyyy-MM-dd HH:mm:ss");
            object id = DbSQL.GetSingle("select ID from tb1 where [Device Number]=@dev and fieldex1=@idx and [Date Time]=@time",
                new SqliteParameter("@dev", VDeviceID), new SqliteParameter("@idx", VRecordIndex), new SqliteParameter("@time", dateTime));
            // id is null when no row matches; GetSingle also returns null when the ID itself is an
            // SQL NULL.
            string sql = id == null
                ? "insert into tb1 ([Device Number],fieldex1,[Date Time],Unit,BrAC,[Test Mode],[Calibrate Date],Temperature,GPSLOD,GPSLAD,"
                    + "[Field Name1],[Field Name2],[Field Name3],[Field Name4],[Field Name5],[Field Name6],[Field Name7],[Field Name8],[Field Name9],[Field Name10])"
                    + " values (@dev,@idx,@time,@unit,@brac,@mode,@cali,@temp,@lo,@la,@f1,@f2,@f3,@f4,@f5,@f6,@f7,@f8,@f9,@f10)"
                : "update tb1 set Unit=@unit,BrAC=@brac,[Test Mode]=@mode,[Calibrate Date]=@cali,Temperature=@temp,GPSLOD=@lo,GPSLAD=@la,"
                    + "[Field Name1]=@f1,[Field Name2]=@f2,[Field Name3]=@f3,[Field Name4]=@f4,[Field Name5]=@f5,[Field Name6]=@f6,"
                    + "[Field Name7]=@f7,[Field Name8]=@f8,[Field Name9]=@f9,[Field Name10]=@f10 where ID=@id";
            // @unit reads the hex text of the unit bytes as a decimal number: 0x01 gives "01" and
            // so 1, and 0x12 gives 12. A byte holding a hex letter, or more than one byte
            // (BitConverter adds dashes), makes int.Parse throw before anything is written.
            DbSQL.ExecuteSql(sql,
                new SqliteParameter("@id", id), new SqliteParameter("@dev", VDeviceID), new SqliteParameter("@idx", VRecordIndex),
                new SqliteParameter("@time", dateTime), new SqliteParameter("@unit", int.Parse(BitConverter.ToString(unitCode))),
                new SqliteParameter("@brac", VAlcohol), new SqliteParameter("@mode", (int)TestModle[0]), new SqliteParameter("@cali", caliTime),
                new SqliteParameter("@temp", VtemperatureString ?? VTemperature.ToString()),
                new SqliteParameter("@lo", VGPSLO), new SqliteParameter("@la", VGPSLA),
                new SqliteParameter("@f1", VFeiled1Value), new SqliteParameter("@f2", VFeiled2Value), new SqliteParameter("@f3", VFeiled3Value),
                new SqliteParameter("@f4", VFeiled4Value), new SqliteParameter("@f5", VFeiled5Value), new SqliteParameter("@f6", VFeiled6Value),
                new SqliteParameter("@f7", VFeiled7Value), new SqliteParameter("@f8", VFeiled8Value), new SqliteParameter("@f9", VFeiled9Value),
                new SqliteParameter("@f10", VFeiled10Value));
        }
    }
}
