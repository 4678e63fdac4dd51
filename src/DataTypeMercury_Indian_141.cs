/*
 * Decodes two kinds of fixed-layout byte packets from an alcohol test device and moves the results
 * into and out of a database. initTitle reads a title packet and stores the record count, device
 * id, calibration date, ten field titles and their show flags, then UpdateTitle writes the titles
 * and flags to row 1 of the titles table. initRecord reads one test record and decodes its
 * digit-per-nibble date, unit, reading, temperature, mode and ten field values into the V-prefixed
 * members before calling InsertOrUpdateData. getQueryData rebuilds instances from stored rows and
 * the saved title row, and getAllHeaderLineText builds the same 25-slot column layout from the
 * titles in memory.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;

namespace HID_PnP_Demo
{
    /// <summary>
    /// One instance holds either a decoded title packet or a decoded record. Both parsers read
    /// their buffer by fixed inclusive byte ranges, so the packet layout is fixed by the index
    /// pairs used below.
    /// </summary>
    class DataTypeMercury_Indian_141 : MachineAlcoholeTest, ICloneable
    {
        /// <summary>
        /// Title packet bytes used by getItemData. initTitle replaces this array with the caller's
        /// array, not a copy, and reads up to index 241, so that array needs at least 242 bytes.
        /// </summary>
        public byte[] ItemData = new byte[256];

        /// <summary>
        /// Record packet bytes used by getRecordData. initRecord swaps in the caller's array, and
        /// its highest index read is 243, so that array needs at least 244 bytes or Array.Copy
        /// throws.
        /// </summary>
        public byte[] RecordData = new byte[256];

        public DataTypeMercury_Indian_141()
            : base()
        {
        }

        public DataTypeMercury_Indian_141(string RecordOrTitle, byte[] initalData)
            : base()
        {

        }

        /// <summary>
        /// Returns a new empty instance, so none of the decoded bytes or V-prefixed values are
        /// carried into the copy.
        /// </summary>
        public override Object Clone()
        {
            return new DataTypeMercury_Indian_141();
        }

        /// <summary>
        /// The steps must run in this order: unitCode is set before getAcohol reads it, and
        /// VAlcohol and VunitCode are both set before getAcoholString joins them.
        /// </summary>
        public override void initRecord(byte[] initalData, string caliTime)
        {
            this.RecordData = initalData;

            // Bytes 3–4 are converted by the base BytesToInt16. If it reports failure, the record
            // index is set to -1.
            if (!BytesToInt16(ref VRecordIndex, getRecordData(3, 4)))
            {
                VRecordIndex = -1;
            }


            this.datetime = getRecordData(5, 10);
            this.unitCode = getRecordData(11, 11);
            this.Alcohol = getRecordData(12, 13);
            this.Temperature = getRecordData(15, 16);
            this.TestModle = getRecordData(18, 18);
            CalibrationTime = getRecordData(48, 50);

            // BitConverter.ToString writes each byte as two hex digits joined by dashes, and the
            // "20" prefix turns the year byte into a four-digit year, giving "20YY-MM-DD" for the
            // three calibration bytes.
            string str_Calibtime = "20" + BitConverter.ToString(CalibrationTime);

            string str_time = "20" + BitConverter.ToString(this.datetime);


            int[] arry = new int[6];
            int[] arry2 = new int[6];

            int i = 0;
            // Each hex pair is read back with int.Parse as a decimal number, so the bytes are
            // treated as one decimal digit per nibble: byte 0x12 gives 12, not 18. A byte with a
            // hex digit above 9 makes int.Parse throw here, outside the try. The six date bytes
            // give exactly six parts. Only the first three parts of the calibration string are
            // used, because it has just three bytes.
            foreach (string time in str_time.Split('-'))
            {
                arry[i] = int.Parse(time);
                if (i < 3)
                {
                    arry2[i] = int.Parse(str_Calibtime.Split('-')[i]);
                }
                i++;
            }


            // An impossible date, such as month 13, is swallowed by the catch, so the previous
            // values remain. If the first constructor throws, VCalibrationTime is not set either.
            try
            {
                Vdatetime = new DateTime(arry[0], arry[1], arry[2], arry[3], arry[4], arry[5]);
                VCalibrationTime = new DateTime(arry2[0], arry2[1], arry2[2], 0, 0, 0);
            }
            catch (Exception)
            {

            }


            // The single unit byte goes through the same hex-to-decimal step, so 0x05 gives 5 and
            // "mg/L" comes from code 1.
            this.VunitCode = getUnitName(int.Parse(BitConverter.ToString(unitCode)));
            this.VAlcohol = getAcohol(Alcohol);
            this.vAlcoholString = getAcoholString();
            // The two temperature bytes are read in the machine's byte order, which puts the low
            // byte first on little-endian hosts.
            this.VTemperature = BitConverter.ToUInt16(Temperature, 0);
            this.VTestModle = getModeName(TestModle[0]);

            // Most value slots are 16 bytes. Slots 1 and 8 span 18 bytes, and the Remove calls
            // below drop two characters from each (positions 13–14 and 4–5) to bring them back to
            // 16.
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

            this.VFeiled1Value = Encoding.ASCII.GetString(Feiled1Value).Remove(13, 2);
            this.VFeiled2Value = Encoding.ASCII.GetString(Feiled2Value);
            this.VFeiled3Value = Encoding.ASCII.GetString(Feiled3Value);
            this.VFeiled4Value = Encoding.ASCII.GetString(Feiled4Value);
            this.VFeiled5Value = Encoding.ASCII.GetString(Feiled5Value);
            this.VFeiled6Value = Encoding.ASCII.GetString(Feiled6Value);
            this.VFeiled7Value = Encoding.ASCII.GetString(Feiled7Value);
            this.VFeiled8Value = Encoding.ASCII.GetString(Feiled8Value).Remove(4, 2);
            this.VFeiled9Value = Encoding.ASCII.GetString(Feiled9Value);
            this.VFeiled10Value = Encoding.ASCII.GetString(Feiled10Value);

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

            // The fully decoded record, plus the caller's caliTime, is handed to the base
            // InsertOrUpdateData.
            this.InsertOrUpdateData(caliTime);
        }

        public override void initTitle(byte[] initalData)
        {
            this.ItemData = initalData;
            // Bytes 2–3 are read as one big-endian hex number: 01 2C becomes "012C", which is 300.
            // Convert.ToInt16 with base 16 treats values of 0x8000 and above as negative, so FFFF
            // gives -1.
            string recordCountHex = BitConverter.ToString(getItemData(2, 3));
            recordCount = Convert.ToInt16(recordCountHex.Replace("-", ""), 16);

            // Four device id bytes become an eight-character hex string with no dashes. For
            // example, 00 12 AB 34 becomes "0012AB34".
            DeviceID = getItemData(4, 7);
            VDeviceID = BitConverter.ToString(DeviceID).Replace("-", "");

            /////0x0f前几个才是0x01，是0x00就是不显示，参数从1开始数
            isTitleShow = getItemData(8, 17);

            CalibrationTime = getItemData(18, 20);

            string str_time = "20" + BitConverter.ToString(CalibrationTime);



            try
            {
                // The three calibration bytes form "20YY-MM-DD" for DateTime.Parse. If parsing
                // fails, VCalibrationTime keeps its earlier value.
                VCalibrationTime = DateTime.Parse(str_time);
            }
            catch (Exception)
            {

            }


            // Each title is 16 bytes, and the ranges skip the gaps at 37–65, 114–129 and 178–193.
            // Titles 2–4, 5–7 and 8–10 are packed back to back.
            Feiled1 = getItemData(21, 36);
            Feiled2 = getItemData(66, 81);
            Feiled3 = getItemData(82, 97);
            Feiled4 = getItemData(98, 113);
            Feiled5 = getItemData(130, 145);
            Feiled6 = getItemData(146, 161);
            Feiled7 = getItemData(162, 177);
            Feiled8 = getItemData(194, 209);
            Feiled9 = getItemData(210, 225);
            Feiled10 = getItemData(226, 241);

            this.VFeiled1 = Encoding.ASCII.GetString(Feiled1);
            this.VFeiled2 = Encoding.ASCII.GetString(Feiled2);
            this.VFeiled3 = Encoding.ASCII.GetString(Feiled3);
            this.VFeiled4 = Encoding.ASCII.GetString(Feiled4);
            this.VFeiled5 = Encoding.ASCII.GetString(Feiled5);
            this.VFeiled6 = Encoding.ASCII.GetString(Feiled6);
            this.VFeiled7 = Encoding.ASCII.GetString(Feiled7);
            this.VFeiled8 = Encoding.ASCII.GetString(Feiled8);
            this.VFeiled9 = Encoding.ASCII.GetString(Feiled9);
            this.VFeiled10 = Encoding.ASCII.GetString(Feiled10);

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

            // Titles are persisted immediately, so each title packet overwrites the single saved
            // title row.
            this.UpdateTitle();
        }

        /// <summary>
        /// Returns true only when DbSQL.ExecuteSql reports exactly one affected row, so a missing
        /// row with id 1 yields false.
        /// </summary>
        public override bool UpdateTitle()
        {
            string showTitle = "";
            // The ten show flags are joined as decimal numbers, for example flags 1,1,0 give
            // "1-1-0-" before the last dash is removed. getQueryData splits this hideIndex string
            // back into flags.
            foreach (byte b in isTitleShow)
            {
                showTitle += b + "-";
            }
            showTitle = showTitle.Remove(showTitle.LastIndexOf("-"));

            string strUpdate = string.Format(" update titles set title1='{0}',title2='{1}',title3='{2}',title4='{3}',title5='{4}',title6='{5}',title7='{6}',title8='{7}',title9='{8}',title10='{9}',hideIndex='{10}' where id=1", this.VFeiled1, this.VFeiled2, this.VFeiled3, this.VFeiled4, this.VFeiled5, this.VFeiled6, this.VFeiled7, this.VFeiled8, this.VFeiled9, this.VFeiled10, showTitle);

            int resultValue = DbSQL.ExecuteSql(strUpdate);

            if (resultValue == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Copies the inclusive range [startIndex, endIndex] from ItemData, so (2, 3) returns two
        /// bytes. The copy throws if endIndex is past the end of the buffer.
        /// </summary>
        public byte[] getItemData(int startIndex, int endIndex)
        {
            byte[] itemBuffer = new byte[endIndex - startIndex + 1];
            Array.Copy(ItemData, startIndex, itemBuffer, 0, itemBuffer.Length);
            return itemBuffer;
        }

        /// <summary>
        /// Same inclusive copy as getItemData, but from RecordData. For example, (48, 50) returns
        /// the three calibration bytes.
        /// </summary>
        public byte[] getRecordData(int startIndex, int endIndex)
        {
            byte[] recordBuffer = new byte[endIndex - startIndex + 1];
            Array.Copy(RecordData, startIndex, recordBuffer, 0, recordBuffer.Length);
            return recordBuffer;
        }

        /// <summary>
        /// The result always has 25 slots. Slots 0–5 are fixed labels, slots 12–21 hold the ten
        /// device titles, and every other slot is set to null. That includes slot 6 and the GPS
        /// labels, so the temperature and GPS columns are not shown here.
        /// </summary>
        public override void getAllHeaderLineText(ref string[] headerline)
        {
            headerline = new string[]{"Device",//VDeviceID
                               "Record No.",//VRecordIndex
                               "Date/Time",//Vdatetime
                               "Calibration Date",//VCalibrationTime
                               "Alcohol Content",//valcoholString
                               "Test Mode",//VTestModle
                               "Temperature",////VTemperature
                               "GPSlo","GPSla", "", ////GPSLO、GPSLA
                               "", "","", "", "","","","", "", "",
                               "", "", "", "", ""};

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

            headerline[6] = null;
            headerline[7] = null;
            headerline[8] = null;
            headerline[9] = null;
            headerline[10] = null;
            headerline[11] = null;
            headerline[22] = null;
            headerline[23] = null;
            headerline[24] = null;

            // A title whose show flag is anything but exactly 1 is nulled, so a flag of 2 hides
            // the column as well.
            for (int i = 0; i < 10; i++)
            {
                if (isTitleShow[i] != 1)
                {
                    headerline[12 + i] = null;
                }
            }
        }

        /// <summary>
        /// Reads the saved title row and every stored record for one device within a time window.
        /// Result must already be a list, because each matching row is appended as a new instance
        /// and existing entries are kept.
        /// </summary>
        public override void getQueryData(string startTime, string endTime, string snNumber, ref List<MachineAlcoholeTest> Result, ref string[] titles)
        {
            // The serial number has its single quotes doubled, and '#' is stripped from the times
            // because the query wraps them in # as Access-style date literals.
            string safeSnNumber = snNumber == null ? null : snNumber.Replace("'", "''");
            string safeStartTime = startTime == null ? null : startTime.Replace("#", "");
            string safeEndTime = endTime == null ? null : endTime.Replace("#", "");

            // Both time bounds are strict, so a record stamped exactly at startTime or endTime is
            // left out. Rows come back in ID order.
            string SqlString = string.Format(@"SELECT tb1.ID, * FROM tb1 WHERE (((tb1.[Device Number])='{0}') AND ((tb1.[Date Time])>#{1}# AND (tb1.[Date Time])<#{2}#)) ORDER BY tb1.ID  ", safeSnNumber, safeStartTime, safeEndTime);
            string SqlTitle = string.Format(" SELECT * FROM titles WHERE id=1  ");

            // Uses the same 25-slot layout as getAllHeaderLineText, but slot 6 starts empty, and
            // titles 1–10 come from the database instead of memory.
            titles = new string[]{"Device",//VDeviceID
                               "Record No.",//VRecordIndex
                               "Date/Time",//Vdatetime
                               "Calibration Date",//VCalibrationTime
                               "Alcohol Content",//valcoholString
                               "Test Mode",//VTestModle
                               "",////VTemperature
                               "GPSlo","GPSla", "", ////GPSLO、GPSLA
                               "", "","", "", "","","","", "", "",
                               "", "", "", "", ""};

            DataSet titleSet = DbSQL.Query(SqlTitle);

            // Rows[0] assumes the titles row with id 1 exists. If the query returns no rows,
            // indexing it throws.
            titles[12] = titleSet.Tables[0].Rows[0]["title1"].ToString();
            titles[13] = titleSet.Tables[0].Rows[0]["title2"].ToString();
            titles[14] = titleSet.Tables[0].Rows[0]["title3"].ToString();
            titles[15] = titleSet.Tables[0].Rows[0]["title4"].ToString();
            titles[16] = titleSet.Tables[0].Rows[0]["title5"].ToString();
            titles[17] = titleSet.Tables[0].Rows[0]["title6"].ToString();
            titles[18] = titleSet.Tables[0].Rows[0]["title7"].ToString();
            titles[19] = titleSet.Tables[0].Rows[0]["title8"].ToString();
            titles[20] = titleSet.Tables[0].Rows[0]["title9"].ToString();
            titles[21] = titleSet.Tables[0].Rows[0]["title10"].ToString();

            titles[6] = null;
            titles[7] = null;
            titles[8] = null;
            titles[9] = null;
            titles[10] = null;
            titles[11] = null;
            titles[22] = null;
            titles[23] = null;
            titles[24] = null;

            // hideIndex is the dash-joined flag string written by UpdateTitle. Each part that is
            // not the text "1" nulls the matching title slot, so "1-0-1" hides only title 2.
            string hidestring = titleSet.Tables[0].Rows[0]["hideIndex"].ToString();
            string[] hideStringArry = hidestring.Split('-');
            for (int i = 0; i < hideStringArry.Length; i++)
            {
                if (!hideStringArry[i].Equals("1"))
                {
                    titles[12 + i] = null;
                }
            }



            DataSet dataSet = DbSQL.Query(SqlString);

            for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
            {
                DataTypeMercury_Indian_141 machine = new DataTypeMercury_Indian_141();


                machine.VDeviceID = dataSet.Tables[0].Rows[i]["Device Number"].ToString();

                // The stored record number is read from the column fieldex1.
                machine.VRecordIndex = int.Parse(dataSet.Tables[0].Rows[i]["fieldex1"].ToString());
                machine.Vdatetime = DateTime.Parse(dataSet.Tables[0].Rows[i]["Date Time"].ToString());

                // The unit code is kept as a number so that the formatting overload below can pick
                // the same width rule as the packet-based path.
                int unitTemp = int.Parse(dataSet.Tables[0].Rows[i]["Unit"].ToString());
                machine.VunitCode = getUnitName(unitTemp);
                double Dvalcohol = double.Parse(dataSet.Tables[0].Rows[i]["BrAC"].ToString());

                machine.vAlcoholString = machine.getAcoholString(unitTemp.ToString(), machine.VunitCode, Dvalcohol);
                machine.VTestModle = getModeName(int.Parse(dataSet.Tables[0].Rows[i]["Test Mode"].ToString()));
                machine.VCalibrationTime = DateTime.Parse(dataSet.Tables[0].Rows[i]["Calibrate Date"].ToString());

                machine.VGPSLO = dataSet.Tables[0].Rows[i]["GPSLOD"].ToString();
                machine.VGPSLA = dataSet.Tables[0].Rows[i]["GPSLAD"].ToString();

                machine.VFeiled1Value = dataSet.Tables[0].Rows[i]["Field Name1"].ToString();
                machine.VFeiled2Value = dataSet.Tables[0].Rows[i]["Field Name2"].ToString();
                machine.VFeiled3Value = dataSet.Tables[0].Rows[i]["Field Name3"].ToString();
                machine.VFeiled4Value = dataSet.Tables[0].Rows[i]["Field Name4"].ToString();
                machine.VFeiled5Value = dataSet.Tables[0].Rows[i]["Field Name5"].ToString();
                machine.VFeiled6Value = dataSet.Tables[0].Rows[i]["Field Name6"].ToString();
                machine.VFeiled7Value = dataSet.Tables[0].Rows[i]["Field Name7"].ToString();
                machine.VFeiled8Value = dataSet.Tables[0].Rows[i]["Field Name8"].ToString();
                machine.VFeiled9Value = dataSet.Tables[0].Rows[i]["Field Name9"].ToString();
                machine.VFeiled10Value = dataSet.Tables[0].Rows[i]["Field Name10"].ToString();


                Result.Add(machine);
            }

        }

        #region 根据单位代码，获取单位名称

        /// <summary>
        /// Maps codes 0–8 to unit labels, and codes 7 and 8 both give "g/L". Any other code,
        /// including negative ones, returns "--".
        /// </summary>
        private string getUnitName(int ID)
        {
            string Unit_mg_100ml = "mg/100mL";
            string Unit_mg_L = "mg/L";
            string Unit_percent = "%";
            string Unit_g_100ml = "g/100mL";
            string Unit_permille = "‰";
            string Unit_ug_100ml = "ug/100mL";
            string Unit_mg_ml = "mg/mL";
            string Unit_g_L = "g/L";
            string Unit_g_L2 = "g/L";


            if (ID == 0)
            {
                return Unit_mg_100ml;
            }
            else if (ID == 1)
            {
                return Unit_mg_L;
            }
            else if (ID == 2)
            {
                return Unit_percent;
            }
            else if (ID == 3)
            {
                return Unit_g_100ml;
            }
            else if (ID == 4)
            {
                return Unit_permille;
            }
            else if (ID == 5)
            {
                return Unit_ug_100ml;
            }
            else if (ID == 6)
            {
                return Unit_mg_ml;
            }
            else if (ID == 7)
            {
                return Unit_g_L;
            }
            else if (ID == 8)
            {
                return Unit_g_L2;
            }


            return "--";
        }

        #endregion

        #region 根据状态代码，获取状态名称
        private string getModeName(int ID)
        {
            string Modle_Auto = "Auto";
            string Modle_Refuse = "Refuse";
            string Modle_Manual = "Manual";
            string Modle_Discontinued = "Discontinued";

            // Only the low nibble is kept, so 0x14 (20) becomes 4 and gives "Manual". Low values 0
            // and 1 both mean Auto. A combination such as 3 matches no case and returns "--".
            ID %= 16;


            if (ID == 0)
            {
                return Modle_Auto;
            }
            else if (ID == 1)
            {
                return Modle_Auto;
            }
            else if (ID == 0X2)
            {
                return Modle_Refuse;
            }
            else if (ID == 0X4)
            {
                return Modle_Manual;
            }
            else if (ID == 0X8)
            {
                return Modle_Discontinued;
            }

            return "--";
        }
        #endregion

        #region 根据浓度数据，获取浓度

        /// <summary>
        /// The two reading bytes become four decimal digits. For example, 01 23 becomes "01-23",
        /// then "0123" once the dash is removed.
        /// </summary>
        private double getAcohol(byte[] Alcohol)
        {
            double BrAC = 0;
            string hexBrAC = BitConverter.ToString(Alcohol).Remove(2, 1);
            string[] hexBrACArray = new string[]{hexBrAC.Substring(0, 1),hexBrAC.Substring(1, 1),
                                            hexBrAC.Substring(2, 1),hexBrAC.Substring(3, 1)};

            int unitTemp = int.Parse(BitConverter.ToString(unitCode));
            try
            {
                // Units 0 and 5 place the decimal point after the third digit: 0,1,2,3 gives 12.3.
                // Every other unit treats the first digit as the integer part: 0,1,2,3 gives
                // 0.123. A nibble above 9 makes int.Parse throw, and the catch turns that into -1.
                if (int.Parse(BitConverter.ToString(unitCode)) == 0 || int.Parse(BitConverter.ToString(unitCode)) == 5)
                {
                    BrAC = int.Parse(hexBrACArray[0]) * 100 + int.Parse(hexBrACArray[1]) * 10 + int.Parse(hexBrACArray[2]) + int.Parse(hexBrACArray[3]) * 0.1;
                }
                else
                {
                    BrAC = int.Parse(hexBrACArray[0]) + int.Parse(hexBrACArray[1]) * 0.1 + int.Parse(hexBrACArray[2]) * 0.01 + int.Parse(hexBrACArray[3]) * 0.001;
                }
            }
            catch (Exception)
            {
                BrAC = -1;
            }

            return BrAC;
        }

        /// <summary>
        /// Uses the same unit split as getAcohol. Units 0 and 5 format as three integer digits and
        /// one decimal, so 12.3 becomes "012.3mg/100mL". Other units use three decimals, so 0.123
        /// becomes "0.123mg/L".
        /// </summary>
        private string getAcoholString()
        {
            int unitTemp = int.Parse(BitConverter.ToString(unitCode));
            if (int.Parse(BitConverter.ToString(unitCode)) == 0 || int.Parse(BitConverter.ToString(unitCode)) == 5)
            {

                return VAlcohol.ToString("000.0") + VunitCode;
            }
            else
            {

                return VAlcohol.ToString("0.000") + VunitCode;
            }
        }

        /// <summary>
        /// This overload serves database rows, where no raw unit byte exists. The unit code arrives
        /// as text and must parse as an integer. The parameters hide the instance fields of the
        /// same names.
        /// </summary>
        private string getAcoholString(string unitCode, string VunitCode, double Dvalcohol)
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
        #endregion




    }
}
