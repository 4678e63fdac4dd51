/*
 * Decodes the fixed-layout byte blocks of an alcohol-test device and moves the results to and from
 * a database. initTitle reads a header block into a record count, device ID, calibration date, ten
 * custom titles and their show flags, then stores them through UpdateTitle. initRecord reads one
 * record block and passes the decoded values to InsertOrUpdateData. Many bytes are read by
 * printing them as hex and parsing the digits as decimal. Several decoders reread unitCode, so the
 * order of steps in initRecord matters. getQueryData and getAllHeaderLineText fill 25-slot title
 * arrays, with null marking slots that are not shown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

namespace HID_PnP_Demo
{
    class DataTypeJupiterPOL113: MachineAlcoholeTest, ICloneable
    {
        /// <summary>
        /// Header buffer read by getItemData. initTitle replaces it with the caller's array, so
        /// this 256-byte default only matters if getItemData runs before initTitle.
        /// </summary>
        public  byte[] ItemData = new byte[256];
        /// <summary>
        /// Record buffer read by getRecordData. initRecord replaces it with the caller's array.
        /// </summary>
        public byte[] RecordData = new byte[256];
        public DataTypeJupiterPOL113()
        {
        }
        public DataTypeJupiterPOL113(string RecordOrTitle,byte[] initalData)
        {
        }
        public override object Clone()
        {
            return new DataTypeJupiterPOL113();
        }
        public override void initRecord(byte[] initalData,string caliTime)
        {
            // Keeps a reference to the caller's array rather than a copy. The offsets below reach
            // byte 243, so the block needs at least 244 bytes.
            RecordData = initalData;
            // The out value is used only when BytesToInt16 returns true. -1 marks a record number
            // that could not be read.
            if (!BytesToInt16(ref VRecordIndex, getRecordData(3, 4)))
            {
                this.VRecordIndex = (-1);
            }
            // Six bytes holding year, month, day, hour, minute and second. Each byte's two hex
            // digits are read as a decimal number, so 0x15 gives 15, not 21.
            datetime = getRecordData(5, 10);
            unitCode = getRecordData(11, 11);
            Alcohol = getRecordData(12, 13);
            Temperature = getRecordData(15, 16);
            TestModle = getRecordData(18, 18);
            // Three bytes holding year, month and day, in the same digit form.
            CalibrationTime = getRecordData(48, 50);
            // Prefixing "20" turns the two-digit year part into a four-digit year. A byte with a
            // hex digit A–F makes the int.Parse calls below throw, and they sit outside the try.
            string cali = "20" + BitConverter.ToString(CalibrationTime);
            string datetimeString = "20" + BitConverter.ToString(datetime);
            int[] datetimeParts = new int[6];
            int[] datecali = new int[6];
            int index = 0;
            // Walks the six date-time parts. The calibration string has only three, so only
            // indices 0–2 are read from it.
            foreach (string str in datetimeString.Split('-'))
            {
                datetimeParts[index] = int.Parse(str);
                if (index < 3)
                {
                    datecali[index] = int.Parse(cali.Split('-')[index]);
                }
                index++;
            }
            // Out-of-range parts such as month 13 throw here and are swallowed. The date fields
            // then keep their previous values, and if the first constructor throws the calibration
            // one is skipped too. Calibration time is always midnight.
            try
            {
                Vdatetime = new DateTime(datetimeParts[0], datetimeParts[1], datetimeParts[2], datetimeParts[3], datetimeParts[4], datetimeParts[5]);
                VCalibrationTime = new DateTime(datecali[0], datecali[1], datecali[2], 0, 0, 0);
            }
            catch (Exception) { 
            }
           // The unit byte's hex text is read as decimal: 0x05 → "05" → 5 → "ug/100mL".
           VunitCode = getUnitName(int.Parse(BitConverter.ToString(unitCode)));
           // getAcohol picks its decimal scale from unitCode, and getAcoholString formats VAlcohol
           // with VunitCode. These steps must therefore stay after unitCode and VunitCode are set.
           VAlcohol = getAcohol(Alcohol);
            vAlcoholString = getAcoholString();
            // Combines the two bytes in the platform's byte order, which puts the low byte first
            // on little-endian machines.
            VTemperature = BitConverter.ToUInt16(Temperature, 0);
            // Only the first mode byte is used.
            VTestModle = getModeName(TestModle[0]);
            // Ten value slots of 16 bytes, except slots 1 and 8, which are 18 bytes. The Remove
            // calls below cut those two to 16 characters: slot 1 loses characters 13 and 14, slot
            // 8 loses characters 4 and 5.
            Feiled1Value = getRecordData(51, 68);
            Feiled2Value = getRecordData(72, 87);
            Feiled3Value = getRecordData(91, 106);
            Feiled4Value = getRecordData(110, 125);
            Feiled5Value = getRecordData(131, 146);
            Feiled6Value = getRecordData(150, 165);
            Feiled7Value = getRecordData(169, 184);
            Feiled8Value = getRecordData(188, 205);
            Feiled9Value = getRecordData(209, 224);
            Feiled10Value = getRecordData(228, 243);
            // Encoding.ASCII turns any byte above 127 into '?'.
            VFeiled1Value = Encoding.ASCII.GetString(Feiled1Value).Remove(13, 2);
            VFeiled2Value = Encoding.ASCII.GetString(Feiled2Value);
            VFeiled3Value = Encoding.ASCII.GetString(Feiled3Value);
            VFeiled4Value = Encoding.ASCII.GetString(Feiled4Value);
            VFeiled5Value = Encoding.ASCII.GetString(Feiled5Value);
            VFeiled6Value = Encoding.ASCII.GetString(Feiled6Value);
            VFeiled7Value = Encoding.ASCII.GetString(Feiled7Value);
            VFeiled8Value = Encoding.ASCII.GetString(Feiled8Value).Remove(4, 2);
            VFeiled9Value = Encoding.ASCII.GetString(Feiled9Value);
            VFeiled10Value = Encoding.ASCII.GetString(Feiled10Value);
            // 去除 空格结束后的 数据数值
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
            // Runs last, so it sees every decoded value set above. caliTime is passed through
            // unchanged.
            this.InsertOrUpdateData(caliTime);
        }
        public override void initTitle(byte[] initalData)
        {
            // Header layout: bytes 2–3 hold the record count, 4–6 the device ID, 7–16 the show
            // flags and 17–19 the calibration date, followed by ten 16-byte title slots. The slots
            // end at byte 241, so the block needs at least 242 bytes.
            ItemData = initalData;
            string recordCountHex = BitConverter.ToString(getItemData(2, 3));
            // Read as one big-endian hex number: bytes 0x01,0x2C give "01-2C", then "012C", then
            // 300.
            recordCount = Convert.ToInt16(recordCountHex.Replace("-", ""),16);
            DeviceID = getItemData(4, 6);
            // The device ID is kept as bare hex digits, so 0x12,0x34,0x56 gives "123456".
            VDeviceID = BitConverter.ToString(DeviceID).Replace("-", "");
            // One flag per custom title. UpdateTitle stores the flags, and getAllHeaderLineText
            // hides any title whose flag is not 1.
            isTitleShow = getItemData(7, 16);
            CalibrationTime = getItemData(17, 19);
            // Parsed as text of the form "20yy-mm-dd". A failed parse is ignored and leaves
            // VCalibrationTime as it was.
            string cali = "20" + BitConverter.ToString(CalibrationTime);
            try
            {
                VCalibrationTime = DateTime.Parse(cali);
            }
            catch (Exception) { 
                
            }
            // The title slots leave bytes 36–65, 114–129 and 178–193 unread.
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
            VFeiled1 = Encoding.ASCII.GetString(Feiled1);
            VFeiled2 = Encoding.ASCII.GetString(Feiled2);
            VFeiled3 = Encoding.ASCII.GetString(Feiled3);
            VFeiled4 = Encoding.ASCII.GetString(Feiled4);
            VFeiled5 = Encoding.ASCII.GetString(Feiled5);
            VFeiled6 = Encoding.ASCII.GetString(Feiled6);
            VFeiled7 = Encoding.ASCII.GetString(Feiled7);
            VFeiled8 = Encoding.ASCII.GetString(Feiled8);
            VFeiled9 = Encoding.ASCII.GetString(Feiled9);
            VFeiled10 = Encoding.ASCII.GetString(Feiled10);
            //Remove string when meet zero
            RemoveStringBehindZero(ref VFeiled1);
            RemoveStringBehindZero(ref VFeiled2);
            RemoveStringBehindZero(ref VFeiled3);
            RemoveStringBehindZero(ref VFeiled4);
            RemoveStringBehindZero(ref VFeiled5);
            RemoveStringBehindZero(ref VFeiled6);
            RemoveStringBehindZero(ref VFeiled7);
            RemoveStringBehindZero(ref VFeiled8);
            RemoveStringBehindZero(ref VFeiled9);
            RemoveStringBehindZero(ref VFeiled10);
            //replace SpecialCharactors
            ReplaceAccessSPCharactors(ref VFeiled1);
            ReplaceAccessSPCharactors(ref VFeiled2);
            ReplaceAccessSPCharactors(ref VFeiled3);
            ReplaceAccessSPCharactors(ref VFeiled4);
            ReplaceAccessSPCharactors(ref VFeiled5);
            ReplaceAccessSPCharactors(ref VFeiled6);
            ReplaceAccessSPCharactors(ref VFeiled7);
            ReplaceAccessSPCharactors(ref VFeiled8);
            ReplaceAccessSPCharactors(ref VFeiled9);
            ReplaceAccessSPCharactors(ref VFeiled10);

            // Writes the titles only after decoding and both cleanup passes. Its result is
            // discarded here.
            this.UpdateTitle();
        }
        public override bool UpdateTitle()
        {

            // Joins the flags as decimal text: bytes 1,0,1 give "1-0-1-" and then "1-0-1". An
            // empty isTitleShow makes LastIndexOf return -1, and Remove then throws.
            string hideIndex = "";
            foreach (byte b in isTitleShow)
            {
                hideIndex += b + "-";
            }
            hideIndex = hideIndex.Remove(hideIndex.LastIndexOf("-"));
            // Updates only the row with id 1, which is the row getQueryData reads back.
            string sql = " update titles set title1='{0}',title2='{1}',title3='{2}',title4='{3}',title5='{4}',title6='{5}',title7='{6}'," +
                "title8='{7}',title9='{8}',title10='{9}',hideIndex='{10}' where id=1";
            // Titles go through EscapeSql so an apostrophe cannot end the quoted literal.
            // hideIndex contains only digits and dashes.
            sql = string.Format(sql, EscapeSql(VFeiled1), EscapeSql(VFeiled2), EscapeSql(VFeiled3), EscapeSql(VFeiled4), EscapeSql(VFeiled5),
                EscapeSql(VFeiled6), EscapeSql(VFeiled7), EscapeSql(VFeiled8), EscapeSql(VFeiled9), EscapeSql(VFeiled10), hideIndex);
            int result = DbSQL.ExecuteSql(sql);
            if (result == 1)
            {
                return true;
            }
            else
            {
                //未更新到数据表中，联系上层
                return false;
            }
        }
        /// <summary>
        /// Doubles each single quote for use inside '...' literals, so it's becomes it''s. Null is
        /// returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
        /// <summary>
        /// Also strips '#', because getQueryData wraps the date strings in # delimiters and a '#'
        /// inside would end the literal early.
        /// </summary>
        private static string EscapeSqlDate(string value)
        {
            return value == null ? value : value.Replace("#", "").Replace("'", "''");
        }
        /// <summary>
        /// Copies an inclusive range, so (2,3) returns two bytes. A range past the end of ItemData
        /// makes Array.Copy throw.
        /// </summary>
        public byte[] getItemData(int startIndex,int endIndex)
        {
            byte[] value = new byte[endIndex - startIndex + 1];
            Array.Copy(ItemData, startIndex, value, 0, value.Length);
            return value;
        }
        /// <summary>
        /// Same inclusive copy, taken from RecordData.
        /// </summary>
        public byte[] getRecordData(int startIndex,int endIndex)
        {
            byte[] value = new byte[endIndex - startIndex + 1];
            Array.Copy(RecordData, startIndex, value, 0, value.Length);
            return value;
        }

        /// <summary>
        /// Replaces the caller's array with a new 25-slot layout. Slots 0–8 hold fixed names and
        /// slots 12–21 the custom titles decoded by initTitle.
        /// </summary>
        public override void getAllHeaderLineText(ref string[] headerline)
        {
            headerline = new string[] {"Device" ,
                                                "Record No." ,
                                                "Date/Time" ,
                                                "Calibration Date" , 
                                                "Alcohol Content" ,
                                                "Test Mode" ,
                                                "Temperature" ,
                                                "GPSlo",
                                                "GPSla",
                                                "",
                                                "",
                                                "",
                                                "" ,
                                                "" ,
                                                "" ,
                                                "" ,
                                                "" ,
                                                "" ,
                                                "" ,
                                                "" ,
                                                "" ,
                                                "" ,
                                                "" ,
                                                "" ,
                                                ""
                                                };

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
            // Nulls Temperature at slot 6 and the unnamed slots 9–11 and 22–24. The GPS names at
            // slots 7 and 8 stay.
            headerline[6] = null;
            headerline[9] = null;
            headerline[10] = null;
            headerline[11] = null;
            headerline[22] = null;
            headerline[23] = null;
            headerline[24] = null;

            // Needs at least 10 flags in isTitleShow. Flag i controls slot 12 + i.
            for (int i = 0; i < 10; i++)
            {
                if (isTitleShow[i] != 1)
                {
                    headerline[12 + i] = null;
                }
            }
        }
        /// <summary>
        /// Fills titles from the stored title row and appends one object per matching row to
        /// Result, which is not cleared first.
        /// </summary>
        public override void getQueryData(string startTime, string endTime, string snNumber, ref List<MachineAlcoholeTest> Result,ref string[] titles)
        {   
            // The device number must match exactly. Both date bounds are exclusive and written as
            // #...# literals, and rows come back ordered by ID.
            string sql = string.Format("SELECT tb1.ID, * " +
                "FROM tb1 WHERE (((tb1.[Device Number])='{0}') AND ((tb1.[Date Time])>#{1}# AND (tb1.[Date Time])<#{2}#)) " +
                "ORDER BY tb1.ID  ", EscapeSql(snNumber), EscapeSqlDate(startTime), EscapeSqlDate(endTime));
            string titlesql = string.Format(" SELECT * FROM titles WHERE id=1  ");
            //获取标题数据
            titles = new string[] {"Device" ,
                                                "Record No." ,
                                                "Date/Time" ,
                                                "Calibration Date" , 
                                                "Alcohol Content" ,
                                                "Test Mode" ,
                                                "Temperature" ,
                                                "GPSlo",
                                                "GPSla" ,
                                                "",
                                                "",
                                                "",
                                                "" ,
                                                "" ,
                                                "" ,
                                                "" ,
                                                "" ,
                                                "" ,
                                                "" ,
                                                "" ,
                                                "" ,
                                                "" ,
                                                "" ,
                                                "" ,
                                                ""};
            // Expects a titles row with id 1. If there is none, Rows[0] throws.
            DataSet titleset = DbSQL.Query(titlesql);
            titles[12] = titleset.Tables[0].Rows[0]["title1"].ToString();
            titles[13] = titleset.Tables[0].Rows[0]["title2"].ToString();
            titles[14] = titleset.Tables[0].Rows[0]["title3"].ToString();
            titles[15] = titleset.Tables[0].Rows[0]["title4"].ToString();
            titles[16] = titleset.Tables[0].Rows[0]["title5"].ToString();
            titles[17] = titleset.Tables[0].Rows[0]["title6"].ToString();
            titles[18] = titleset.Tables[0].Rows[0]["title7"].ToString();
            titles[19] = titleset.Tables[0].Rows[0]["title8"].ToString();
            titles[20] = titleset.Tables[0].Rows[0]["title9"].ToString();
            titles[21] = titleset.Tables[0].Rows[0]["title10"].ToString();
            titles[6] = null;
            titles[9] = null;
            titles[10] = null;
            titles[11] = null;
            titles[22] = null;
            titles[23] = null;
            titles[24] = null;
            // The flags were stored by UpdateTitle as text such as "1-0-1". Any entry other than
            // "1" hides slot 12 + i.
            string hideIndex = titleset.Tables[0].Rows[0]["hideIndex"].ToString();
            string[] showornot = hideIndex.Split('-');
            for (int i = 0; i < showornot.Length; i++)
            {
                if (!showornot[i].Equals("1"))
                {
                    titles[12 + i] = null;
                }
            }
            //获取数据
            DataSet queryset = DbSQL.Query(sql);
            // Each row becomes a new object. A null or malformed column makes int.Parse,
            // double.Parse or DateTime.Parse throw, and the rows already added stay in Result.
            for (int i = 0; i < queryset.Tables[0].Rows.Count; i++)
            {
                DataTypeJupiterPOL113 data = new DataTypeJupiterPOL113();
                data.VDeviceID = queryset.Tables[0].Rows[i]["Device Number"].ToString();
                // The record number comes from the fieldex1 column.
                data.VRecordIndex = int.Parse(queryset.Tables[0].Rows[i]["fieldex1"].ToString());
                data.Vdatetime = DateTime.Parse(queryset.Tables[0].Rows[i]["Date Time"].ToString());
                int unitCode = int.Parse(queryset.Tables[0].Rows[i]["Unit"].ToString());
                data.VunitCode = getUnitName(unitCode);
                double dValcohol = double.Parse(queryset.Tables[0].Rows[i]["BrAC"].ToString());
                // The stored unit code picks the number format, the same way as in initRecord.
                data.vAlcoholString = data.getAcoholString(unitCode.ToString(), data.VunitCode, dValcohol);
                data.VTestModle = getModeName(int.Parse(queryset.Tables[0].Rows[i]["Test Mode"].ToString()));
                data.VCalibrationTime = DateTime.Parse(queryset.Tables[0].Rows[i]["Calibrate Date"].ToString());
                data.VGPSLO = queryset.Tables[0].Rows[i]["GPSLOD"].ToString();
                data.VGPSLA = queryset.Tables[0].Rows[i]["GPSLAD"].ToString();
                data.VFeiled1Value = queryset.Tables[0].Rows[i]["Field Name1"].ToString();
                data.VFeiled2Value = queryset.Tables[0].Rows[i]["Field Name2"].ToString();
                data.VFeiled3Value = queryset.Tables[0].Rows[i]["Field Name3"].ToString();
                data.VFeiled4Value = queryset.Tables[0].Rows[i]["Field Name4"].ToString();
                data.VFeiled5Value = queryset.Tables[0].Rows[i]["Field Name5"].ToString();
                data.VFeiled6Value = queryset.Tables[0].Rows[i]["Field Name6"].ToString();
                data.VFeiled7Value = queryset.Tables[0].Rows[i]["Field Name7"].ToString();
                data.VFeiled8Value = queryset.Tables[0].Rows[i]["Field Name8"].ToString();
                data.VFeiled9Value = queryset.Tables[0].Rows[i]["Field Name9"].ToString();
                data.VFeiled10Value = queryset.Tables[0].Rows[i]["Field Name10"].ToString();
                Result.Add(data);

            }
            
        }
        /// <summary>
        /// Maps codes 0–8 to unit text. Codes 7 and 8 both give "g/L", and any other code gives
        /// "--".
        /// </summary>
        private string getUnitName(int ID)
        {
            string mg100mL = "mg/100mL";
            string mgL = "mg/L";
            string percent = "%";
            string g100mL = "g/100mL";
            string permile = "‰";
            string ug100mL = "ug/100mL";
            string mgmL = "mg/mL";
            string gL = "g/L";
            string gL2 = "g/L";

            if (ID == 0)
            {
                return mg100mL;
            }
            else if (ID == 1)
            {
                return mgL;
            }
            else if (ID == 2)
            {
                return percent;
            }
            else if (ID == 3)
            {
                return g100mL;
            }
            else if (ID == 4)
            {
                return permile;
            }
            else if (ID == 5)
            {
                return ug100mL;
            }
            else if (ID == 6)
            {
                return mgmL;
            }
            else if (ID == 7)
            {
                return gL;
            }
            else if (ID == 8)
            {
                return gL2;
            }
            else
            {
                return "--";
            }
        }
        /// <summary>
        /// Only the low four bits count: 0x12 (18) becomes 2, which gives "Refuse". Remainders 0,
        /// 2, 4 and 8 have names, and every other remainder gives "--".
        /// </summary>
        private string getModeName(int ID)
        {
            string auto = "Auto";
            string refuse = "Refuse";
            string manual = "Manual";
            string discontinued = "Discontinued";
            ID = (ID % 16);
            if (ID == 0)
            {
                return auto;
            }
            else if (ID == 2)
            {
                return refuse;
            }
            else if (ID == 4)
            {
                return manual;
            }
            else if (ID == 8)
            {
                return discontinued;
            }
            else
            {
                return "--";
            }

        }
        /// <summary>
        /// Reads the two bytes as four decimal digits: 0x12,0x34 gives "12-34" and then "1234".
        /// With unit code 0 or 5 that becomes 123.4, and with any other code 1.234. A digit that
        /// fails to parse gives -1, but a unit byte that is not decimal text throws before the try.
        /// </summary>
        private double getAcohol(byte[] Alcohol)
        {
            double result = 0;
            string strTemp = BitConverter.ToString(Alcohol).Remove(2, 1);
           string[] alcoholDigits = {strTemp.Substring(0,1), strTemp.Substring(1,1), strTemp.Substring(2,1), strTemp.Substring(3,1) };
            int key = int.Parse((BitConverter.ToString(unitCode)));
            try
            {
                if (int.Parse(BitConverter.ToString(unitCode)) == 0 || int.Parse(BitConverter.ToString(unitCode)) == 5)
                {
                    result = (int.Parse(alcoholDigits[0]) * 100 + int.Parse(alcoholDigits[1]) * 10 + int.Parse(alcoholDigits[2]) + int.Parse(alcoholDigits[3]) * 0.1);
                }
                else
                {
                    result = (int.Parse(alcoholDigits[0])  +  int.Parse(alcoholDigits[1]) * 0.1 + int.Parse(alcoholDigits[2]) * 0.01 + int.Parse(alcoholDigits[3]) * 0.001);
                }
            }
            catch (System.Exception)
            {
                result = -1;
            }
            return result;
        }
        /// <summary>
        /// Needs VAlcohol and VunitCode set first. Unit 0 pads to three integer digits, so 5.2
        /// becomes "005.2mg/100mL", while unit 1 with 1.234 gives "1.234mg/L".
        /// </summary>
        private string getAcoholString()
        {
            int key = int.Parse((BitConverter.ToString(unitCode)));
            if (key == 0 || key == 5)
            {
                return VAlcohol.ToString("000.0") + VunitCode;
            }
            else
            {
                return VAlcohol.ToString("0.000") + VunitCode;
            }
        }
        //重载方法  仅仅查询所用
        private string getAcoholString(string unitCode,string VunitCode,double Dvalcohol)
        {
            if (int.Parse(unitCode) == 0 || int.Parse(unitCode) == 5)
            {
                return Dvalcohol.ToString("000.0") + VunitCode;
            }
            else
            {
                return Dvalcohol.ToString("0.000") + VunitCode;
            }
        }
    }
}
