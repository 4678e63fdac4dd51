/*
 * Turns an alcohol-test device's raw header and record byte blocks into display strings, writes
 * them to a database through DbSQL, and rebuilds them from that database for queries. initTitle
 * slices the header into a record count, device number, calibration date, a ten-byte visibility
 * mask and ten custom field titles, then saves the titles and mask to row 1 of the titles table
 * through UpdateTitle. initRecord slices one record at fixed offsets, decodes date bytes, unit,
 * alcohol digits, mode and custom field text, then calls InsertOrUpdateData. getAllHeaderLineText
 * reads the mask and titles that initTitle set, so initTitle must run first; getQueryData rebuilds
 * column titles and records from the database alone.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

namespace HID_PnP_Demo
{
    class DataTypeMercury_Estonia : MachineAlcoholeTest, ICloneable
    {
        /// <summary>
        /// Raw header block; initTitle swaps in the caller's array by reference, so the 1024-byte
        /// default buffer only matters before that call.
        /// </summary>
        public byte[] ItemData = new byte[1024];
        /// <summary>
        /// Raw record block, also replaced by reference in initRecord; getRecordData indexes into
        /// whatever array is current.
        /// </summary>
        public byte[] RecordData = new byte[1024];

        public DataTypeMercury_Estonia() { }
        public DataTypeMercury_Estonia(string RecordOrTitle, byte[] initalData)
        {
        }
        /// <summary>
        /// Returns a new instance with default buffers; no field of this object is carried over.
        /// </summary>
        public override object Clone()
        {
            return new DataTypeMercury_Estonia();
        }
        public override void initRecord(byte[] initalData, string caliTime)
        {
            RecordData = initalData;

            // Bytes 3..4 hold the record number; when BytesToInt16 reports failure the index falls
            // back to -1.
            if (!BytesToInt16(ref this.VRecordIndex, this.getRecordData(3, 4)))
            {
                this.VRecordIndex = -1;
            }
            //记录：日期/时间
            this.datetime = this.getRecordData(5, 10);
            //记录：单位

            this.unitCode = this.getRecordData(11, 11);

            //记录：酒精含量
            this.Alcohol = this.getRecordData(12, 13);
            //记录：口吹/手吹测量
            this.TestType = this.getRecordData(14, 14);
            //记录：温度
            this.Temperature = this.getRecordData(15, 16);

            // Mode byte sits at offset 18; offset 17 is skipped.
            this.TestModle = getRecordData(18, 18);

            // Three calibration bytes at 48..50 give year, month and day.
            this.CalibrationTime = this.getRecordData(48, 50);
            // BitConverter.ToString writes each byte as two hex digits joined by '-', and
            // int.Parse later reads them as decimal, so byte 0x19 becomes 19, not 25. Each date
            // byte must therefore print as two decimal digits or int.Parse throws here, outside
            // the try.
            String caliTimeStr = "20" + BitConverter.ToString(this.CalibrationTime);
            String datatimestr = "20" + BitConverter.ToString(this.datetime);
            int[] timeInts = new int[6];
            int[] caliTimeInts = new int[6];
            int index = 0;
            // The six date parts fill timeInts; only the first three passes also take the
            // calibration parts, since that string has just three.
            foreach (var timeInt in datatimestr.Split('-'))
            {
                timeInts[index] = int.Parse(timeInt);
                if (index < 3)
                {
                    caliTimeInts[index] = int.Parse(caliTimeStr.Split('-')[index]);
                }
                index++;
            }
            // An out-of-range month or day makes the constructor throw; the catch leaves Vdatetime
            // and VCalibrationTime as they were.
            try
            {
                this.Vdatetime = new DateTime(timeInts[0], timeInts[1], timeInts[2], timeInts[3], timeInts[4], timeInts[5]);
                this.VCalibrationTime = new DateTime(caliTimeInts[0], caliTimeInts[1], caliTimeInts[2], 0, 0, 0);
            }
            catch
            {
            }
            // One unit byte, read the same hex-as-decimal way: 0x05 gives "05", then 5, then
            // "ug/100mL".
            this.VunitCode = getUnitName(int.Parse(BitConverter.ToString(this.unitCode)));

            //以下 区分快速测量
            if (TestType[0] == 218)
            {
                // In this branch VAlcohol is not set; the display string comes from the two
                // alcohol bytes taken as result flags.
                vAlcoholString = getResultNameWithQuick(Alcohol);
                this.VTestModle = "Kiirtest";
            }
            else
            {
                // getAcohol reads unitCode, which is set above, so the unit must be decoded before
                // this line.
                this.VAlcohol = getAcohol(this.Alcohol);
                this.vAlcoholString = getAcoholString();
                this.VTestModle = getModeName(this.TestModle[0]);
            }
            // BitConverter uses the machine's byte order, so on little-endian hardware bytes 0x34
            // 0x12 give 0x1234.
            this.VTemperature = BitConverter.ToUInt16(Temperature, 0);

            //记录：自定义字段1-10
            this.Feiled1Value = this.getRecordData(51, 68);
            // Fields 2–7, 9 and 10 are 16 bytes each; fields 1 and 8 are 18 bytes, and the gaps
            // between ranges are skipped.
            this.Feiled2Value = this.getRecordData(72, 87);
            this.Feiled3Value = this.getRecordData(91, 106);
            this.Feiled4Value = this.getRecordData(110, 125);
            this.Feiled5Value = this.getRecordData(131, 146);
            this.Feiled6Value = this.getRecordData(150, 165);
            this.Feiled7Value = this.getRecordData(169, 184);
            this.Feiled8Value = this.getRecordData(188, 205);
            this.Feiled9Value = this.getRecordData(209, 224);
            this.Feiled10Value = this.getRecordData(228, 243);

            this.VFeiled1Value = Encoding.ASCII.GetString(Feiled1Value);
            this.VFeiled2Value = Encoding.ASCII.GetString(Feiled2Value);
            this.VFeiled3Value = Encoding.ASCII.GetString(Feiled3Value);
            this.VFeiled4Value = Encoding.ASCII.GetString(Feiled4Value);
            this.VFeiled5Value = Encoding.ASCII.GetString(Feiled5Value);
            this.VFeiled6Value = Encoding.ASCII.GetString(Feiled6Value);
            this.VFeiled7Value = Encoding.ASCII.GetString(Feiled7Value);
            this.VFeiled8Value = Encoding.ASCII.GetString(Feiled8Value);
            this.VFeiled9Value = Encoding.ASCII.GetString(Feiled9Value);
            this.VFeiled10Value = Encoding.ASCII.GetString(Feiled10Value);

            // Both Remove calls need the full 18-character strings, so they must run before the
            // trimming below; on a shorter string Remove(13, 2) would throw. Field 1 keeps 16
            // characters: indexes 0–12 and 15–17.
            VFeiled1Value = VFeiled1Value.Remove(13, 2);
            VFeiled8Value = VFeiled8Value.Remove(4, 2);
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

            // Called last because it works on the decoded V-prefixed values; caliTime is passed
            // through unchanged.
            this.InsertOrUpdateData(caliTime);
        }

        public override void initTitle(byte[] initalData)
        {
            // recordCount reads bytes 2..3 as one big-endian hex number: "01-2C" becomes "012C",
            // which is 300.
            ItemData = initalData;
            //获取记录条数
            recordCount = Convert.ToInt16(BitConverter.ToString(this.getItemData(2, 3)).Replace("-", ""), 16);

            // Four bytes at 4..7 give the device number as hex text without dashes, for example
            // "0A1B2C3D".
            DeviceID = this.getItemData(4, 7);
            this.VDeviceID = BitConverter.ToString(DeviceID).Replace("-", "");

            //隐藏设置
            isTitleShow = this.getItemData(8, 17);

            //日期/时间
            this.CalibrationTime = this.getItemData(18, 20);
            // Gives "20YY-MM-DD" text; if DateTime.Parse rejects it, VCalibrationTime keeps its
            // previous value.
            String caliTimeStr = "20" + BitConverter.ToString(this.CalibrationTime);
            try
            {
                this.VCalibrationTime = DateTime.Parse(caliTimeStr);
            }
            catch (Exception)
            {
            }

            // Title slices differ in width (61, 48, 32, 48 bytes and so on); getItemData has
            // already turned any 0x85 byte into '#'.
            Feiled1 = getItemData(21, 81);
            Feiled2 = getItemData(82, 129);
            Feiled3 = getItemData(130, 161);
            Feiled4 = getItemData(162, 209);
            Feiled5 = getItemData(210, 273);
            Feiled6 = getItemData(274, 337);
            Feiled7 = getItemData(338, 401);
            Feiled8 = getItemData(402, 465);
            Feiled9 = getItemData(466, 579);
            Feiled10 = getItemData(580, 643);


            VFeiled1 = Encoding.ASCII.GetString(Feiled1);
            VFeiled2 = Encoding.ASCII.GetString(Feiled2);
            VFeiled3 = Encoding.ASCII.GetString(Feiled3);
            // Only title 3 maps '#' to 'õ', so a 0x85 byte or a literal '#' in that title shows as
            // 'õ'.
            VFeiled3 = VFeiled3.Replace('#', 'õ');
            VFeiled4 = Encoding.ASCII.GetString(Feiled4);
            VFeiled5 = Encoding.ASCII.GetString(Feiled5);
            VFeiled6 = Encoding.ASCII.GetString(Feiled6);
            VFeiled7 = Encoding.ASCII.GetString(Feiled7);
            VFeiled8 = Encoding.ASCII.GetString(Feiled8);
            VFeiled9 = Encoding.ASCII.GetString(Feiled9);
            VFeiled10 = Encoding.ASCII.GetString(Feiled10);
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
            // Saves the decoded titles and mask at once; the bool result is not checked here.
            this.UpdateTitle();
        }

        public override bool UpdateTitle()
        {
            // Joins the mask bytes with '-', so {1,0,1,…} gives "1-0-1-…", the form getQueryData
            // splits back apart.
            String hideIndex = "";
            foreach (var hide in isTitleShow)
                hideIndex = hideIndex + hide + "-";
            // Drops the trailing dash; isTitleShow must not be empty, or LastIndexOf returns -1
            // and Remove throws.
            hideIndex = hideIndex.Remove(hideIndex.LastIndexOf("-"));
            String sql = " update titles set title1='{0}',title2='{1}',title3='{2}',title4='{3}',title5='{4}',title6='{5}',title7='{6}',title8='{7}',title9='{8}',title10='{9}',hideIndex='{10}' where id=1";
            sql = string.Format(sql, ReplaceAccessSPCharactors(VFeiled1), ReplaceAccessSPCharactors(VFeiled2), ReplaceAccessSPCharactors(VFeiled3), ReplaceAccessSPCharactors(VFeiled4), ReplaceAccessSPCharactors(VFeiled5)
                , ReplaceAccessSPCharactors(VFeiled6), ReplaceAccessSPCharactors(VFeiled7), ReplaceAccessSPCharactors(VFeiled8), ReplaceAccessSPCharactors(VFeiled9), ReplaceAccessSPCharactors(VFeiled10), hideIndex);
            // Reports success only when exactly one row changed, which means the titles row with
            // id 1 must already exist.
            int ressult = DbSQL.ExecuteSql(sql);
            if (ressult == 1)
                return true;
            else
                return false;
        }

        //获取抬头中对应位置的字节序列
        public byte[] getItemData(Int32 startIndex, Int32 endIndex)
        {
            // Both ends are inclusive, so 2..3 gives two bytes.
            byte[] result = new byte[endIndex - startIndex + 1];

            int toIndex = 0;
            // Scans the whole buffer and copies only indexes inside the range. If endIndex runs
            // past ItemData, the extra result bytes stay zero and nothing throws.
            for (int tempIndex = 0; tempIndex < ItemData.Length; tempIndex++)
            {
                if (tempIndex >= startIndex && tempIndex <= endIndex)
                {
                    byte item = ItemData[tempIndex];
                    // Byte 0x85 is stored as 0x23, which is ASCII '#'; initTitle later turns that
                    // into 'õ' for title 3.
                    if (item == 0x85)
                    {
                        result[toIndex] = 0x23;
                    }
                    else
                    {
                        result[toIndex] = ItemData[tempIndex];
                    }
                    toIndex++;
                }
            }
            return result;
        }

        //获取某条记录中对应位置的字节序列
        public byte[] getRecordData(Int32 startIndex, Int32 endIndex)
        {
            // Inclusive range like getItemData, but with no byte mapping. Array.Copy throws if the
            // range runs past RecordData.
            byte[] result = new byte[endIndex - startIndex + 1];
            Array.Copy(RecordData, startIndex, result, 0, result.Length);
            return result;
        }

        public override void getAllHeaderLineText(ref String[] headerline)
        {
            // Twenty-five column slots; slots 12..21 receive the ten custom titles.
            headerline = new String[] { "Device", "Record No.", "Date/Time","Calibration Date","Alcohol Content", "Test Mode",
                 "Temperature","GPSlo","GPSla","","",
                 "","" ,"" ,"" ,"" ,""  ,"" ,"" ,"" ,"" ,"" ,"" ,"" ,"" };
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

            // Temperature, GPS and spare slots 6–11 and 22–24 are always cleared to null, so only
            // slots 0–5 and the shown custom titles stay set.
            headerline[6] = null;
            headerline[7] = null;
            headerline[8] = null;
            headerline[9] = null;
            headerline[10] = null;
            headerline[11] = null;
            headerline[22] = null;
            headerline[23] = null;
            headerline[24] = null;
            // Needs at least ten mask bytes from initTitle; any mask value other than 1 clears
            // that title's slot.
            for (int i = 0; i < 10; i++)
            {
                if (isTitleShow[i] != 1)
                {
                    headerline[i + 12] = null;
                }
            }
        }

        public override void getQueryData(String startTime, String endTime, String snNumber, ref List<MachineAlcoholeTest> Result, ref String[] titles)
        {
            #region    定义sql
            // Uses Access-style #date# literals with both bounds exclusive. Quotes in the device
            // number are doubled and '#' is stripped from the times so they cannot close the
            // literal early.
            String sql = String.Format("SELECT tb1.ID, * FROM tb1 WHERE (((tb1.[Device Number])='{0}') AND ((tb1.[Date Time])>#{1}# AND (tb1.[Date Time])<#{2}#)) ORDER BY tb1.ID  ",
                (snNumber ?? "").Replace("'", "''"), (startTime ?? "").Replace("#", ""), (endTime ?? "").Replace("#", ""));
            String sqlTitle = String.Format(" SELECT * FROM titles WHERE id=1  ");
            #endregion
            #region 初始化title
            // Same 25-slot layout as getAllHeaderLineText, but the custom titles come from the
            // stored titles row.
            titles = new String[] { "Device", "Record No.", "Date/Time","Calibration Date", "Alcohol Content", "Test Mode",
                "","GPSlo", "GPSla","","","","","","",""
                ,"" ,"","","" ,"","" ,"","","" };
            // Rows[0] needs the titles row with id 1, which UpdateTitle writes.
            DataSet titleDs = DbSQL.Query(sqlTitle);
            titles[12] = titleDs.Tables[0].Rows[0]["title1"].ToString();
            titles[13] = titleDs.Tables[0].Rows[0]["title2"].ToString();
            titles[14] = titleDs.Tables[0].Rows[0]["title3"].ToString();
            titles[15] = titleDs.Tables[0].Rows[0]["title4"].ToString();
            titles[16] = titleDs.Tables[0].Rows[0]["title5"].ToString();
            titles[17] = titleDs.Tables[0].Rows[0]["title6"].ToString();
            titles[18] = titleDs.Tables[0].Rows[0]["title7"].ToString();
            titles[19] = titleDs.Tables[0].Rows[0]["title8"].ToString();
            titles[20] = titleDs.Tables[0].Rows[0]["title9"].ToString();
            titles[21] = titleDs.Tables[0].Rows[0]["title10"].ToString();
            titles[6] = null;
            titles[7] = null;
            titles[8] = null;
            titles[9] = null;
            titles[10] = null;
            titles[11] = null;
            titles[22] = null;
            titles[23] = null;
            titles[24] = null;
            // The stored mask is rebuilt from the "1-0-…" text; only parts equal to "1" keep their
            // title. A mask with more than 13 parts would index past the array.
            String titleShow = titleDs.Tables[0].Rows[0]["hideIndex"].ToString();
            String[] tsarray = titleShow.Split('-');
            for (int i = 0; i < tsarray.Length; i++)
            {
                if (tsarray[i].Equals("1") == false)
                {
                    titles[12 + i] = null;
                }
            }
            #endregion
            DataSet queryDs = DbSQL.Query(sql);
            #region 赋值
            for (int i = 0; i < queryDs.Tables[0].Rows.Count; i++)
            {
                // Each row becomes a fresh record filled only from columns, without raw bytes, so
                // getAcohol and the quick-test branch are not involved.
                DataTypeMercury_Estonia record = new DataTypeMercury_Estonia();
                record.VDeviceID = queryDs.Tables[0].Rows[i]["Device Number"].ToString();
                record.VRecordIndex = int.Parse(queryDs.Tables[0].Rows[i]["fieldex1"].ToString());
                record.Vdatetime = DateTime.Parse(queryDs.Tables[0].Rows[i]["Date Time"].ToString());
                int unitCode = int.Parse(queryDs.Tables[0].Rows[i]["Unit"].ToString());
                record.VunitCode = getUnitName(unitCode);
                Double Dvalcohol = double.Parse(queryDs.Tables[0].Rows[i]["BrAC"].ToString());
                // Uses this row's unit code for the number format, so rows in different units each
                // get their own precision.
                record.vAlcoholString = record.getAcoholString(unitCode + "", record.VunitCode, Dvalcohol);
                // The stored mode value goes through the same low-four-bit mapping as a raw mode
                // byte.
                record.VTestModle = getModeName(int.Parse(queryDs.Tables[0].Rows[i]["Test Mode"].ToString()));
                record.VCalibrationTime = DateTime.Parse(queryDs.Tables[0].Rows[i]["Calibrate Date"].ToString());

                record.VGPSLO = queryDs.Tables[0].Rows[i]["GPSLOD"].ToString();
                record.VGPSLA = queryDs.Tables[0].Rows[i]["GPSLAD"].ToString();
                record.VFeiled1Value = queryDs.Tables[0].Rows[i]["Field Name1"].ToString();
                record.VFeiled2Value = queryDs.Tables[0].Rows[i]["Field Name2"].ToString();
                record.VFeiled3Value = queryDs.Tables[0].Rows[i]["Field Name3"].ToString();
                record.VFeiled4Value = queryDs.Tables[0].Rows[i]["Field Name4"].ToString();
                record.VFeiled5Value = queryDs.Tables[0].Rows[i]["Field Name5"].ToString();
                record.VFeiled6Value = queryDs.Tables[0].Rows[i]["Field Name6"].ToString();
                record.VFeiled7Value = queryDs.Tables[0].Rows[i]["Field Name7"].ToString();
                record.VFeiled8Value = queryDs.Tables[0].Rows[i]["Field Name8"].ToString();
                record.VFeiled9Value = queryDs.Tables[0].Rows[i]["Field Name9"].ToString();
                record.VFeiled10Value = queryDs.Tables[0].Rows[i]["Field Name10"].ToString();
                Result.Add(record);
            }
            #endregion
        }

        #region 常量
        /// <summary>
        /// MG_100ML
        /// </summary>
        private String MG_100ML = "mg/100mL";
        /// <summary>
        ///  MG_L
        /// </summary>
        private String MG_L = "mg/L";
        /// <summary>
        ///  PERCENT
        /// </summary>
        private String PERCENT = "%";
        ///<summary>
        /// G_100ML
        /// </summary>
        private String G_100ML = "g/100mL";
        /// <summary>
        /// PERMILLE 
        /// </summary>
        private String PERMILLE = "‰";
        /// <summary>
        /// UG_100ML
        /// </summary>
        private String UG_100ML = "ug/100mL";
        /// <summary>
        /// MG_ML
        /// </summary>
        private String MG_ML = "mg/mL";
        /// <summary>
        /// G_L
        /// </summary>
        private String G_L = "g/L";
        /// <summary>
        /// PERMILLE_2
        /// </summary>
        private String PERMILLE_2 = "‰";

        #endregion 常量
        //unitCode 1字节
        private String getUnitName(int ID)
        {
            // Codes 0–8 each map to one label; any other code shows "--".
            if (ID == 0)
            {
                return MG_100ML;
            }
            else if (ID == 1)
            {
                return MG_L;
            }
            else if (ID == 2)
            {
                return PERCENT;
            }
            else if (ID == 3)
            {
                return G_100ML;
            }
            else if (ID == 4)
            {
                return PERMILLE;
            }
            else if (ID == 5)
            {
                return UG_100ML;
            }
            else if (ID == 6)
            {
                return MG_ML;
            }
            else if (ID == 7)
            {
                return G_L;
            }
            else if (ID == 8)
            {
                return PERMILLE_2;
            }
            else
            {
                return "--";
            }

        }
        /// <summary>
        /// 获取模式名称
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        private String getModeName(int ID)
        {
            /// <summary>
            /// SelfCheckMode
            /// </summary>
            String SelfCheckModeName = "Auto";//"自动检测";
            /// <summary>
            /// RefuseMode
            /// </summary>
            String RefuseModeName1 = "Keeldutud";//"拒绝模式";
            /// <summary>
            /// PassiveMode
            /// </summary>
            String PassiveModeName = "Passiivmõõtmine";//"被动模式";
            /// <summary>
            /// InterruptedMode
            /// </summary>
            String InterruptedModeName = "Katkestatud";//"中断模式";


            // Only the low four bits count, so 0x12 (18) becomes 2 and shows the refusal label.
            // Codes 0 and 1 both mean automatic; 3, 5–7 and 9–15 show "--".
            ID = ID % 16;
            if (ID == 0)
            {
                return SelfCheckModeName;
            }
            else if (ID == 1)
            {
                return SelfCheckModeName;
            }
            else if (ID == 2)
            {
                return RefuseModeName1;
            }
            else if (ID == 4)
            {
                return PassiveModeName;
            }
            else if (ID == 8)
            {
                return InterruptedModeName;
            }
            else
            {
                return "--";
            }
        }

        //获取快速检测的结果
        private String getResultNameWithQuick(byte[] alco)
        {
            /// <summary>
            /// NoAlcohol
            /// </summary>
            String NoAlcoholName = "Kaine";// "零"; 
            /// <summary>
            /// hasAlcohol
            /// </summary>
            String hasAlcoholName = "Alkohol";// "酒精";
            /// <summary>
            /// RefuseBreathing
            /// </summary>
            String RefuseBreathingName = "Keeldutud";//拒绝检测"
            // A first byte of 0xAB needs a second byte of 0x00 or 0x18; a first byte of 0xCD
            // matches whatever the second byte is.
            if ((alco[0] == 0xAB) && (alco[1] == 0x00))	 //零
            {
                return NoAlcoholName;
            }
            else if ((alco[0] == 0xAB) && (alco[1] == 0x18))	//拒绝
            {
                return RefuseBreathingName;
            }
            else if ((alco[0] == 0xCD))							//有酒精
            {
                return hasAlcoholName;
            }
            else
            {
                return "--";
            }
        }
        private Double getAcohol(byte[] Alcohol)
        {
            Double alcohol = 0;
            // Two bytes become four hex digits once the dash at index 2 is removed: 0x12 0x34
            // gives "1234".
            String tempStr = BitConverter.ToString(Alcohol).Remove(2, 1);
            String[] strs = new String[]{              
                tempStr.Substring(0,1),
                tempStr.Substring(1,1),
                tempStr.Substring(2,1),
                tempStr.Substring(3,1),
            };
            int unitCode1 = int.Parse(BitConverter.ToString(unitCode));
            try
            {
                if ((int.Parse(BitConverter.ToString(unitCode)) == 0) || (int.Parse(BitConverter.ToString(unitCode)) == 5))
                {
                    // For units 0 and 5 the digits read as ddd.d, so "1234" gives 123.4; for every
                    // other unit they read as d.ddd and give 1.234.
                    alcohol = int.Parse(strs[0]) * 100 + int.Parse(strs[1]) * 10 + int.Parse(strs[2]) + int.Parse(strs[3]) * 0.1;
                }
                else
                {
                    alcohol = int.Parse(strs[0]) + int.Parse(strs[1]) * 0.1 + int.Parse(strs[2]) * 0.01 + int.Parse(strs[3]) * 0.001;
                }
            }

            catch (Exception)
            {
                // A hex digit A–F in the alcohol bytes makes int.Parse throw, and the result
                // becomes -1.
                alcohol = -1;
            }
            return alcohol;

        }
        private String getAcoholString()
        {
            int unitCode1 = int.Parse(BitConverter.ToString(unitCode));
            if ((int.Parse(BitConverter.ToString(unitCode)) == 0) || (int.Parse(BitConverter.ToString(unitCode)) == 5))
            {
                // Units 0 and 5 show one decimal with at least three integer digits, so 5.6 prints
                // "005.6mg/100mL"; other units show three decimals, as in "1.234mg/L".
                return this.VAlcohol.ToString("000.0") + this.VunitCode;
            }
            else
            {
                return this.VAlcohol.ToString("0.000") + this.VunitCode;
            }
        }
        private String getAcoholString(String unitCode, String VunitCode, Double Dvalcohol)
        {
            // Takes the unit code as text because getQueryData passes it that way; its precision
            // rule matches the other getAcoholString.
            if ((int.Parse(unitCode) == 0) || (int.Parse(unitCode) == 5))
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
