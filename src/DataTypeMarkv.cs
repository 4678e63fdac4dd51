/*
 * Decodes fixed-layout byte buffers from an alcohol-test device into display values, stores them,
 * and reads stored records back for queries. initTitle keeps a header buffer in ItemData, extracts
 * the record count, device ID, ten column-visibility flags and a calibration date, then writes the
 * titles row through UpdateTitle. initRecord keeps one record buffer in RecordData, cuts it into
 * fixed byte ranges, turns hex-text digits into dates, unit, alcohol value and mode, decodes ten
 * ASCII field windows, and calls InsertOrUpdateData last. getQueryData loads the titles row and
 * the tb1 rows for one device and time range and rebuilds a record object per row.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using HID_PnP_Demo;
namespace HID_PnP_Demo
{
    class DataTypeMarkv:MachineAlcoholeTest, ICloneable
    {
        /// <summary>
        /// Header buffer read by getItemData. initTitle replaces this array with the caller's
        /// array, so the caller's bytes are what later reads see.
        /// </summary>
        public byte[] ItemData = new byte[256];
        /// <summary>
        /// Record buffer read by getRecordData. initRecord replaces it by reference in the same
        /// way, so its real length is whatever the caller passed.
        /// </summary>
        public byte[] RecordData = new byte[256];
        public DataTypeMarkv() { }
        public DataTypeMarkv(string RecordOrTitle, byte[] initalData)
        {
          
        }
        public override object Clone()
        {
            return new DataTypeMarkv();
        }

        public override void initRecord(byte[] initalData,string caliTime)
        {
            // Every getRecordData call below slices this array, so it must be assigned before any
            // decoding step.
            RecordData = initalData;
            // If BytesToInt16 reports failure, the record index is set to -1 so a failed
            // conversion is still visible.
            if (BytesToInt16(ref VRecordIndex, getRecordData(3, 4)))
            {

            }
            else
            {
                VRecordIndex = -1;
            }
            // Bytes 5 to 10 are six bytes, one per date/time part, which the split loop below
            // relies on.
            datetime = getRecordData(5, 10);
            unitCode = getRecordData(11, 11);
            Alcohol = getRecordData(12, 13);
            Temperature = getRecordData(15, 16);
            TestModle = getRecordData(18, 18);
            byte[] temperatureBytes;
            temperatureBytes = getRecordData(15, 16);
            VtemperatureString = getTemperature(temperatureBytes[0], temperatureBytes[1]);
            // Three bytes, read as year, month and day only.
            CalibrationTime = getRecordData(19, 21);
            // BitConverter.ToString writes each byte as two hex digits joined by '-', so bytes
            // 0x12,0x34,0x56 give "12-34-56" and the prefix makes "2012-34-56". Each part is later
            // parsed as a decimal number.
            string VCalibrationString = "20" + BitConverter.ToString(CalibrationTime);
            string datetimeString = "20" + System.BitConverter.ToString(datetime);
            int[] VDateTimeArry = { 0, 0, 0, 0, 0, 0 };
            int[] VCalibrationTimeArray = { 0, 0, 0, 0, 0, 0 };
            int i = 0;
            // The six datetime parts fill VDateTimeArry in order. During the first three passes
            // the calibration string's parts fill the year, month and day slots. Each byte's hex
            // text is parsed as decimal, so every nibble must be 0 to 9. A part such as "1A"
            // throws from int.Parse, and this loop is outside the try below.
            foreach (string s in datetimeString.Split('-'))
            {
                VDateTimeArry[i] = int.Parse(s);
                if (i < 3) { VCalibrationTimeArray[i] = int.Parse(VCalibrationString.Split('-')[i]); }
                i++;
            }
            // If the parts do not form a valid date (for example month 0), the DateTime
            // constructor throws and the catch leaves Vdatetime and VCalibrationTime with their
            // previous values. The calibration time always gets midnight.
            try
            {
                Vdatetime = new DateTime(VDateTimeArry[0], VDateTimeArry[1], VDateTimeArry[2], VDateTimeArry[3], VDateTimeArry[4], VDateTimeArry[5]);
                VCalibrationTime = new DateTime(VCalibrationTimeArray[0], VCalibrationTimeArray[1], VCalibrationTimeArray[2], 0, 0, 0);
            }
            catch (Exception) {  }
            // The single unit byte is read through its hex text, so byte 0x05 becomes "05", then
            // 5, which maps to "ug/100mL".
            VunitCode = getUnitName(int.Parse(BitConverter.ToString(unitCode)));
            VAlcohol = getAcohol(Alcohol);
            vAlcoholString = getAcoholString();
            // Two bytes combined in the machine's byte order. This is the raw value, separate from
            // the formatted VtemperatureString.
            VTemperature = BitConverter.ToUInt16(Temperature, 0);
            VTestModle = getModeName(TestModle[0]);
          

            // Fixed byte windows for the ten record fields. Windows 1 and 8 are 18 bytes long and
            // the rest are 16, which matches the Remove calls below.
            Feiled1Value = getRecordData(51, 68); //in mercury 
            Feiled2Value = getRecordData(72, 87);
            Feiled3Value = getRecordData(91, 106);
            Feiled4Value = getRecordData(110, 125);
            Feiled5Value = getRecordData(131, 146);
            Feiled6Value = getRecordData(150, 165);
            Feiled7Value = getRecordData(169, 184);
            Feiled8Value = getRecordData(188, 205);
            Feiled9Value = getRecordData(209, 224);
            Feiled10Value = getRecordData(228, 243);
            // ASCII decoding gives one char per byte, so the 18-byte window is an 18-char string.
            // Remove(13, 2) drops the chars at positions 13 and 14 and leaves 16.
            VFeiled1Value = System.Text.Encoding.ASCII.GetString(Feiled1Value).Remove(13, 2);
            VFeiled2Value = System.Text.Encoding.ASCII.GetString(Feiled2Value);
            VFeiled3Value = System.Text.Encoding.ASCII.GetString(Feiled3Value);
            VFeiled4Value = System.Text.Encoding.ASCII.GetString(Feiled4Value);
            VFeiled5Value = System.Text.Encoding.ASCII.GetString(Feiled5Value);
            VFeiled6Value = System.Text.Encoding.ASCII.GetString(Feiled6Value);
            VFeiled7Value = System.Text.Encoding.ASCII.GetString(Feiled7Value);
            // Same length trimming for the other 18-byte window, here dropping positions 4 and 5.
            VFeiled8Value = System.Text.Encoding.ASCII.GetString(Feiled8Value).Remove(4, 2);
            VFeiled9Value = System.Text.Encoding.ASCII.GetString(Feiled9Value);
            VFeiled10Value = System.Text.Encoding.ASCII.GetString(Feiled10Value);
            // Each decoded value is passed by ref, so the helper can replace the string in place.
            RemoveStringBehindZero(ref VFeiled1Value);
            RemoveStringBehindZero(ref VFeiled2Value);
            RemoveStringBehindZero(ref VFeiled3Value);
            RemoveStringBehindZero(ref VFeiled4Value);
            RemoveStringBehindZero(ref VFeiled5Value);
            RemoveStringBehindZero(ref VFeiled6Value);
            RemoveStringBehindZero(ref VFeiled7Value);
            RemoveStringBehindZero(ref VFeiled8Value);
            RemoveStringBehindZero(ref VFeiled9Value);
            RemoveStringBehindZero(ref VFeiled10Value);


            // Runs only after every decoded field above has been assigned.
            InsertOrUpdateData(caliTime);
        }

      

        public override void initTitle(byte[] initalData)
        {
            // Every getItemData call below slices this array.
            ItemData = initalData;
            // Bytes 2 and 3 give hex text such as "01-2C". With the dash removed, "012C" parsed as
            // base 16 gives 300. With base 16, Convert.ToInt16 reads values of 8000 and above as
            // negative.
            string recordCountString = System.BitConverter.ToString(getItemData(2, 3));
            recordCount = Convert.ToInt16(recordCountString.Replace("-", ""), 16);
            DeviceID = getItemData(4,7);
            // Four bytes become eight hex characters, for example 0A,1B,2C,3D gives "0A1B2C3D".
            VDeviceID = System.BitConverter.ToString(DeviceID).Replace("-","");
            // Ten flags, one per custom column. A value of 1 means shown; UpdateTitle and
            // getAllHeaderLineText read them by position 0 to 9.
            isTitleShow = getItemData(8, 17);
            CalibrationTime = getItemData(18, 20);
            // Same "20" plus hex-text form as in initRecord, parsed here with DateTime.Parse. On
            // failure the catch keeps the previous VCalibrationTime.
            string VCalibrationString = "20" + BitConverter.ToString(CalibrationTime);
            try
            {
                VCalibrationTime = DateTime.Parse(VCalibrationString);
            }
            catch (Exception) { }

            // Each title window is 16 bytes.
            Feiled1 = getItemData(20, 35);
            Feiled2 = getItemData(66, 81);
            Feiled3 = getItemData(82, 97);
            Feiled4 = getItemData(98, 113);
            Feiled5 = getItemData(130, 145);
            Feiled6 = getItemData(146, 161);
            Feiled7 = getItemData(162, 177);
            Feiled8 = getItemData(194, 209);
            Feiled9 = getItemData(210, 225);
            Feiled10 = getItemData(226, 241);

            // The displayed titles are set to fixed text, not decoded from the windows above. That
            // fixed text is what UpdateTitle writes.
            VFeiled1 = "default1";
            VFeiled2 = "default1";
            VFeiled3 = "default1";
            VFeiled4 = "default1";
            VFeiled5 = "default1";
            VFeiled6 = "default1";
            VFeiled7 = "default1";
            VFeiled8 = "default1";
            VFeiled9 = "default1";
            VFeiled10 = "default1";
            // Persists the titles and flags as soon as the header is decoded.
            UpdateTitle();
        }


        public override bool UpdateTitle()
        {
            // Builds the flags as decimal numbers joined by '-'. For example {1,0,1} gives
            // "1-0-1-", and the trailing dash is removed next. getQueryData splits this same
            // format.
            string hideIndex = "";
            foreach(byte b in isTitleShow)
            {
                hideIndex = hideIndex + b + "-";
            }
            // LastIndexOf returns -1 when no dash exists, so isTitleShow must hold at least one
            // byte for Remove to succeed.
            hideIndex = hideIndex.Remove(hideIndex.LastIndexOf("-"));
            string cmdTxt = " update titles set title1='{0}',title2='{1}',title3='{2}',title4='{3}',title5='{4}',"+
                         "title6='{5}',title7='{6}',title8='{7}',title9='{8}',title10='{9}',hideIndex='{10}' where id=1";
            // Title text has single quotes doubled before formatting. hideIndex holds only digits
            // and dashes.
            string actionCmdTxt = string.Format(cmdTxt, EscapeSqlText(VFeiled1), EscapeSqlText(VFeiled2), EscapeSqlText(VFeiled3), EscapeSqlText(VFeiled4), EscapeSqlText(VFeiled5),
                         EscapeSqlText(VFeiled6), EscapeSqlText(VFeiled7), EscapeSqlText(VFeiled8), EscapeSqlText(VFeiled9), EscapeSqlText(VFeiled10), hideIndex);
            int res = DbSQL.ExecuteSql(actionCmdTxt);
            // Success means exactly one row changed, so a titles row with id 1 must already exist.
            if (res == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
      
        
       
        /// <summary>
        /// endIndex is inclusive: (2, 3) copies two bytes. Array.Copy throws if the range runs past
        /// the end of ItemData.
        /// </summary>
        public byte[] getItemData(int startIndex,int endIndex)
        {
            byte[] arrayTemp = new byte[endIndex - startIndex + 1];
            Array.Copy(ItemData, startIndex,arrayTemp,0,arrayTemp.Length);
            return arrayTemp;
        }
        /// <summary>
        /// Same inclusive slicing over RecordData.
        /// </summary>
        public byte[] getRecordData(int startIndex, int endIndex)
        {
            byte[] arrayTemp = new byte[endIndex - startIndex + 1];
            Array.Copy(RecordData, startIndex, arrayTemp, 0, arrayTemp.Length);
            return arrayTemp;
        }
        
        public override void getAllHeaderLineText(ref string[] headerline)
        {
            // The list holds 24 entries. Index 12 to 21 are the custom-title slots filled below.
            headerline = new string[] {"Device",
                                       "Record No.", 
                                       "Date/Time", 
                                       "Calibration Date", 
                                       "Alcohol Content", 
                                       "Test Mode", 
                                       "Temperature",
                                       "GPSlo",
                                       "GPSla",
                                       "", 
                                       "",
                                       "",
                                       "", 
                                       "", 
                                       "",
                                       "",
                                       "",
                                       "",
                                       "",
                                       "",
                                       "",
                                       "",
                                       "",
                                       "",
                                       "",};
            headerline[12] = VFeiled1;
            headerline[13] = VFeiled2;
            headerline[14] = VFeiled3;
            headerline[15] = VFeiled4;
            headerline[16] = VFeiled5;
            headerline[17] = VFeiled6;
            headerline[18] = VFeiled7;
            headerline[19] = VFeiled8;
            headerline[20] = VFeiled9;
            headerline[21] = VFeiled10;

            // Hides custom titles whose flag is not 1. This needs isTitleShow from initTitle.
            for (int i = 0; i < 10; i++) {
                if (isTitleShow[i] != 1)
                {
                    headerline[12 + i] = null;
                }
            }
            // Every entry from index 7 on is then cleared. The caller therefore gets only the
            // seven fixed headers, Device to Temperature, and the GPS and custom slots come back
            // null.
            for (int i = 0; i < headerline.Length; i++) {
                if (i > 6)
                {
                    headerline[i] = null;
                }
            }
        }

        public override void getQueryData(string startTime, string endTime, string snNumber, ref List<MachineAlcoholeTest> Result,ref string[] titles)
        {
            // Device number and dates go into quoted text and #-delimited date literals. Quotes
            // are doubled and '#' is stripped first. Both bounds are exclusive, and rows come back
            // in ID order.
            string cmdTxt = string.Format("SELECT tb1.ID, * FROM tb1 WHERE (((tb1.[Device Number])='{0}') AND ((tb1.[Date Time])>#{1}# AND (tb1.[Date Time])<#{2}#)) ORDER BY tb1.ID  ", EscapeSqlText(snNumber), EscapeSqlDate(startTime), EscapeSqlDate(endTime));
            string actionCmdTxt = string.Format(" SELECT * FROM titles WHERE id=1  ");
            // The same 24-slot layout as getAllHeaderLineText.
            titles = new string[] { "Device","Record No.", "Date/Time", "Calibration Date", "Alcohol Content", "Test Mode", "Temperature", 
                                       "GPSlo",
                                       "GPSla","","", "",
                                       "", "", "",
                                       "",
                                       "",
                                       "",
                                       "",
                                       "",
                                       "",
                                       "",
                                       "",
                                       "",
                                       "",};
            // Rows[0] throws if the titles table has no row with id 1.
            DataSet ds = DbSQL.Query(actionCmdTxt);
            titles[12] = ds.Tables[0].Rows[0]["title1"].ToString();
            titles[13] = ds.Tables[0].Rows[0]["title2"].ToString();
            titles[14] = ds.Tables[0].Rows[0]["title3"].ToString();
            titles[15] = ds.Tables[0].Rows[0]["title4"].ToString();
            titles[16] = ds.Tables[0].Rows[0]["title5"].ToString();
            titles[17] = ds.Tables[0].Rows[0]["title6"].ToString();
            titles[18] = ds.Tables[0].Rows[0]["title7"].ToString();
            titles[19] = ds.Tables[0].Rows[0]["title8"].ToString();
            titles[20] = ds.Tables[0].Rows[0]["title9"].ToString();
            titles[21] = ds.Tables[0].Rows[0]["title10"].ToString();
            // As in the header method, every slot from index 7 on ends up null, so only the seven
            // fixed titles are returned.
            for (int i = 0; i < titles.Length; i++)
            {
                if (i > 6)
                {
                    titles[i] = null;
                }
            }
            // Splits the stored "1-0-1"-style flags. Any part other than "1" clears the matching
            // custom slot.
            string hideIndex = ds.Tables[0].Rows[0]["hideIndex"].ToString();
            string[] strArray = hideIndex.Split('-');
            for (int i = 0; i < strArray.Length;i++)
            {
                if (!strArray[i].Equals("1"))
                { 
                    titles[12+i] = null;
                }
            }

            DataSet ds1 = DbSQL.Query(cmdTxt);
            // Builds one new record per result row and appends it to Result, without clearing what
            // the caller already put there.
            for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
            {
                DataTypeMarkv record = new DataTypeMarkv();
                record.VDeviceID = ds1.Tables[0].Rows[i]["Device Number"].ToString();
                // The numeric and date columns go through Parse on their text. A database null
                // converts to an empty string, which makes int.Parse or DateTime.Parse throw.
                record.VRecordIndex = int.Parse(ds1.Tables[0].Rows[i]["fieldex1"].ToString());
                record.Vdatetime = DateTime.Parse(ds1.Tables[0].Rows[i]["Date Time"].ToString());
                int UNIT = int.Parse(ds1.Tables[0].Rows[i]["Unit"].ToString());
                record.VunitCode = getUnitName(UNIT);
                double alcohol = double.Parse(ds1.Tables[0].Rows[i]["BrAC"].ToString());
                // Uses the overload that formats a stored number, so no screen-mode Y/N mapping
                // happens on this path.
                record.vAlcoholString = record.getAcoholString(UNIT.ToString(), record.VunitCode,alcohol);
                record.VTestModle = getModeName(int.Parse(ds1.Tables[0].Rows[i]["Test Mode"].ToString()));
                record.VCalibrationTime = DateTime.Parse(ds1.Tables[0].Rows[i]["Calibrate Date"].ToString());
                record.VtemperatureString = ds1.Tables[0].Rows[i]["Temperature"].ToString();
                record.VGPSLO = ds1.Tables[0].Rows[i]["GPSLOD"].ToString();
                record.VGPSLA = ds1.Tables[0].Rows[i]["GPSLAD"].ToString();
                record.VFeiled1Value = ds1.Tables[0].Rows[i]["Field Name1"].ToString();
                record.VFeiled2Value = ds1.Tables[0].Rows[i]["Field Name2"].ToString();
                record.VFeiled3Value = ds1.Tables[0].Rows[i]["Field Name3"].ToString();
                record.VFeiled4Value = ds1.Tables[0].Rows[i]["Field Name4"].ToString();
                record.VFeiled5Value = ds1.Tables[0].Rows[i]["Field Name5"].ToString();
                record.VFeiled6Value = ds1.Tables[0].Rows[i]["Field Name6"].ToString();
                record.VFeiled7Value = ds1.Tables[0].Rows[i]["Field Name7"].ToString();
                record.VFeiled8Value = ds1.Tables[0].Rows[i]["Field Name8"].ToString();
                record.VFeiled9Value = ds1.Tables[0].Rows[i]["Field Name9"].ToString();
                record.VFeiled10Value = ds1.Tables[0].Rows[i]["Field Name10"].ToString();
                Result.Add(record);

            }


        }

        private static string EscapeSqlText(string value)
        {
            // Doubles single quotes so the value stays inside a quoted SQL literal, for example
            // "it's" becomes "it''s". Null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        private static string EscapeSqlDate(string value)
        {
            // Strips '#' so the value cannot close the #-delimited date literal. Null passes
            // through.
            return value == null ? null : value.Replace("#", "");
        }

        private string getUnitName(int ID)
        {
            string mg100ml = "mg/100mL";
            string mgl = "mg/L";
            string percent = "%";
            string g100ml = "g/100mL";
            string permille = "‰";
            string ug100ml = "ug/100mL";
            string mgml = "mg/mL";
            string gl = "g/L";
            string gl2 = "g/L";
            // Codes 0 to 8 map to unit labels; codes 7 and 8 both give "g/L". Any other code gives
            // "--".
            if (ID == 0)
            {
                return mg100ml;
            }
            else if (ID == 1)
            {
                return mgl;
            }
            else if (ID == 2)
            {
                return percent;
            }
            else if (ID == 3)
            {
                return g100ml;
            }
            else if (ID == 4)
            {
                return permille;
            }
            else if (ID == 5)
            {
                return ug100ml;
            }
            else if (ID == 6)
            {
                return mgml;
            }
            else if (ID == 7)
            {
                return gl;
            }
            else if (ID == 8)
            {
                return gl2;
            }
            else
            {
                return "--";
            }
        }

        private string getModeName(int ID)
        {
            string Auto = "Auto";
            string Refuse = "Refuse";
            string Manual = "Manual";
            string Discontinued = "Discontinued";
            string Screen = "Screen";
            // Mode codes are 0, 2, 4, 8 and 16. Any other value, 1 included, gives "--". Code 16
            // is the screen mode that getAcoholString handles separately.
            switch (ID) 
            {
                case 0:
                   return Auto;
                case 2:
                   return Refuse;
                case 4:
                   return Manual;
                case 8:
                   return Discontinued;
                case 16:
                   return Screen;
                default:return "--";
            }
        }
        private double getAcohol(byte[] Alcohol)
        {
            double valcohol = 0;
            // The two bytes' hex text, such as "01-25", loses its dash and becomes "0125". Each
            // char is then read as one decimal digit.
            string strAlcohol = System.BitConverter.ToString(Alcohol).Remove(2, 1);
            string[] strs = { strAlcohol.Substring(0, 1), strAlcohol.Substring(1, 1), strAlcohol.Substring(2, 1), strAlcohol.Substring(3, 1) };
            
           int.Parse(System.BitConverter.ToString(unitCode));

            try
            {
                // For units 0 and 5 the digits mean hundreds, tens, ones and tenths: "0125" gives
                // 0+10+2+0.5 = 12.5. For other units they mean ones down to thousandths: "0250"
                // gives 0+0.2+0.05+0 = 0.25. A non-decimal digit makes int.Parse throw, and the
                // catch returns -1.
                if (int.Parse(System.BitConverter.ToString(unitCode)) == 0 || int.Parse(System.BitConverter.ToString(unitCode)) == 5)
                {
                    valcohol = (int.Parse(strs[0]) * 100 + int.Parse(strs[1]) * 10 + int.Parse(strs[2]) + (int.Parse(strs[3]) * 0.1));
                }
                else
                {
                    valcohol += int.Parse(strs[0]) + int.Parse(strs[1]) * 0.1 + int.Parse(strs[2]) * 0.01 + int.Parse(strs[3]) * 0.001;
                }
            }
            catch (Exception)
            {
                valcohol = -1;
            }
            return valcohol;
        }
        private string getAcoholString()
        {
            // Screen-mode records carry a yes/no result instead of a measured level. A first
            // alcohol byte of 16 gives "Y" and other values give "N". VAlcohol is overwritten with
            // the marker -99 or -98.
            if (TestModle[0] == 16)
            {
                if (Alcohol[0] == 16)
                {
                    VAlcohol = -99;
                    return "Y";
                }
                else
                {
                    VAlcohol = -98;
                    return "N";
                }
            }

            int.Parse(System.BitConverter.ToString(unitCode));
            // The format follows the unit. For units 0 and 5, 12.5 gives "012.5mg/100mL". For unit
            // 1, 0.25 gives "0.25mg/L". Any other unit uses three decimals, so 0.25 with unit 2
            // gives "0.250%".
            if (int.Parse(System.BitConverter.ToString(unitCode)) == 0 || int.Parse(System.BitConverter.ToString(unitCode)) == 5)
            {
                return VAlcohol.ToString("000.0") + VunitCode;
            }
            else if (int.Parse(System.BitConverter.ToString(unitCode)) == 1)
            {
                return VAlcohol.ToString("0.00") + VunitCode;
            }
            return VAlcohol.ToString("0.000") + VunitCode;


        }
        /// <summary>
        /// Same unit-based formatting for values read back from the database. unitCode arrives as
        /// text and is parsed each time it is compared.
        /// </summary>
        private string getAcoholString(string unitCode,string VunitCode,double Dvalcohol)
        {
            if (int.Parse(unitCode) == 0 || int.Parse(unitCode) == 5)
            {
                return Dvalcohol.ToString("000.0") + VunitCode;
            }
            else if (int.Parse(unitCode) == 1)
            {
                return Dvalcohol.ToString("0.00") + VunitCode;
            }
            return Dvalcohol.ToString("0.000") + VunitCode;
        }
    }
}
