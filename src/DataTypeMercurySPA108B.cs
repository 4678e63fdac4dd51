/*
 * Decodes fixed-offset byte blocks from an alcohol-test device into display values, and reads
 * stored results back for display. initTitle parses a title block into ten field captions, a
 * device ID, a record count and ten visibility flags, then saves the captions and flags through
 * UpdateTitle. initRecord parses one record block into date, unit, alcohol, mode and ten field
 * values, then passes them on through InsertOrUpdateData. getAllHeaderLineText and getQueryData
 * build the same 25-column header layout: the first from the flags in memory, the second from the
 * saved titles row, which getQueryData pairs with matching records from tb1.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlTypes;
using System.Data;

namespace HID_PnP_Demo
{
    class DataTypeMercurySPA108B : MachineAlcoholeTest, ICloneable
    {
        /// <summary>
        /// Title block set by initTitle; getItemData copies inclusive byte ranges out of it.
        /// initTitle replaces this array with the caller's, so the 256-byte default only matters
        /// before that call.
        /// </summary>
        public byte[] ItemData = new byte[256];
        /// <summary>
        /// Record block set by initRecord; the highest offset read is 243, so a replacing array
        /// must hold at least 244 bytes or getRecordData throws.
        /// </summary>
        public byte[] RecordData = new byte[256];     //所有数据的缓存都设256 

        public DataTypeMercurySPA108B()
        {
        }

        public DataTypeMercurySPA108B(string RecordOrTitle, byte[] initalData)
        {

        }
        public override object Clone()
        {
            return new DataTypeMercurySPA108B();
        }
        
        /// <summary>
        /// 初始化Record区 ,解析字节数组，
        /// </summary>
        /// <param name="initalData"></param>
        public override void initRecord(byte[] initalData, string caliTime)
        {
            // The caller's array is kept by reference, not copied, so every getRecordData call
            // below reads that same array.
            RecordData = initalData;
            
            if (BytesToInt16(ref VRecordIndex, getRecordData(3, 4)) == false)
            {
                // -1 marks a record whose index bytes could not be converted.
                VRecordIndex = -1;
            }

            datetime = getRecordData(5, 10);
            // unitCode must be set here, before getAcohol and getAcoholString run, since both read
            // this field instead of taking it as an argument.
            unitCode = getRecordData(11, 11);
            Alcohol = getRecordData(12, 13);
            Temperature = getRecordData(15, 16);    
            TestModle = getRecordData(18, 18);
            CalibrationTime = getRecordData(48, 50);

            #region  解决异常
            // The date bytes are read as hex text, so each byte's hex digits become decimal
            // digits: calibration bytes 23 05 17 give "2023-05-17", and datetime bytes 23 05 17 08
            // 30 00 give "2023-05-17-08-30-00".
            string acalibrationTime = "20" + BitConverter.ToString(CalibrationTime);
            string adatetime = "20" + BitConverter.ToString(datetime);

            int[] intT = new int[6], intC = new int[6];
            int Index = 0;
            // Splitting on '-' gives six parts for the datetime and three for calibration, so intC
            // only takes indices 0–2 and its time parts stay zero. int.Parse runs outside the try,
            // so a byte whose hex form contains a letter throws out of initRecord.
            foreach (var a in adatetime.Split('-'))
            {
                intT[Index] = int.Parse(a);
                if (Index < 3)
                {
                    intC[Index] = int.Parse(acalibrationTime.Split('-')[Index]);
                }
                Index++;
            }
            // An impossible date such as month 13 makes the DateTime constructor throw. The catch
            // skips any remaining assignment, and that value keeps what it held before.
            try
            {

                Vdatetime = new DateTime(intT[0], intT[1], intT[2], intT[3], intT[4], intT[5]);
                VCalibrationTime = new DateTime(intC[0], intC[1], intC[2], 0, 0, 0);
            }
            catch (Exception)
            {

            }
            #endregion


            // Unit byte 0x01 reads as "01", parses to 1 and maps to "mg/L"; unknown codes map to
            // "--".
            VunitCode = getUnitName(int.Parse(BitConverter.ToString(unitCode)));

            // VunitCode is assigned first because getAcoholString appends it to the formatted
            // value.
            VAlcohol = getAcohol(Alcohol);
            vAlcoholString = getAcoholString();

            // BitConverter reads the two temperature bytes in the machine's byte order.
            VTemperature = BitConverter.ToUInt16(Temperature, 0);
            // Only the low four bits of the mode byte select the name; see getModeName.
            VTestModle = getModeName(TestModle[0]);

            // Fields 1 and 8 span 18 bytes, while the others span 16.
            Feiled1Value = getRecordData(51, 68);
            Feiled2Value = getRecordData(72, 87);
            Feiled3Value = getRecordData(91, 106);
            Feiled4Value = getRecordData(110, 125);
            Feiled5Value = getRecordData(131, 146);
            Feiled6Value = getRecordData(150, 165);
            Feiled7Value = getRecordData(169, 184);
            Feiled8Value = getRecordData(188, 205);//厂号
            Feiled9Value = getRecordData(209, 224);
            Feiled10Value = getRecordData(228, 243);

            // Each byte decodes to one character, so these Remove calls drop record bytes 64–65
            // from field 1 and bytes 192–193 from field 8, leaving 16 characters in each.
            VFeiled1Value = Encoding.ASCII.GetString(Feiled1Value).Remove(13, 2);
            VFeiled2Value = Encoding.ASCII.GetString(Feiled2Value); 
            VFeiled3Value = Encoding.ASCII.GetString(Feiled3Value);
            VFeiled4Value = Encoding.ASCII.GetString(Feiled4Value);
            VFeiled5Value = Encoding.ASCII.GetString(Feiled5Value);
            VFeiled6Value = Encoding.ASCII.GetString(Feiled6Value);
            VFeiled7Value = Encoding.ASCII.GetString(Feiled7Value);
            VFeiled8Value = Encoding.ASCII.GetString(Feiled8Value).Remove(4,2);
            VFeiled9Value = Encoding.ASCII.GetString(Feiled9Value);
            VFeiled10Value = Encoding.ASCII.GetString(Feiled10Value);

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

            // Runs last so the stored data sees every decoded value; caliTime is passed through
            // unchanged.
            InsertOrUpdateData(caliTime);
        }

        /// <summary>
        /// 初始化Title区
        /// </summary>
        /// <param name="initalData"></param>
        public override void initTitle(byte[] initalData)
        {
            // Kept by reference; the largest offset read is 241, so the block needs at least 242
            // bytes.
            ItemData = initalData;

            string strTemp = BitConverter.ToString(getItemData(2, 3));
            // The two count bytes are read big-endian: 01 2C become "01-2C", then "012C", then
            // 300.
            recordCount = Convert.ToInt16(strTemp.Replace("-", ""), 16);     //通过读Title得到的记录数
            DeviceID = getItemData(4, 7);
            // Bytes 12 34 56 78 give the device ID "12345678".
            VDeviceID = BitConverter.ToString(DeviceID).Replace("-", "");
            // Ten flag bytes, one per field. A value of 1 shows that field's column in
            // getAllHeaderLineText, and UpdateTitle saves the flags as hideIndex.
            isTitleShow = getItemData(8, 17);

            CalibrationTime = getItemData(18, 20);
            string str1 = "20" + BitConverter.ToString(CalibrationTime);
            // DateTime.Parse of text such as "2023-05-17" follows the current culture; on failure
            // VCalibrationTime keeps its earlier value.
            try
            {
                VCalibrationTime = DateTime.Parse(str1);
            }
            catch (Exception)
            {
            }
            // Each caption is 16 bytes, but the offsets are not evenly spaced: there are gaps
            // after fields 1, 4 and 7.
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

            // Each caption passes through RemoveStringBehindZero and then
            // ReplaceAccessSPCharactors before UpdateTitle places it in SQL text. Calling
            // UpdateTitle earlier would store the unprocessed text.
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


            UpdateTitle();
        }

        /// <summary>
        /// Saves the ten captions and the flag list into row id=1 of the titles table. It returns
        /// true only when exactly one row is affected, so a missing row gives false.
        /// </summary>
        public override bool UpdateTitle()
        {
            string hideIndex = "";
            // Flags become decimal text joined by '-', so bytes 1,0,1 give "1-0-1"; getQueryData
            // splits this string to rebuild the hidden columns.
            foreach (var temp in isTitleShow)
            {
                hideIndex += (temp + "-");
            }
            // Drops the trailing dash; with no flags, LastIndexOf returns -1 and Remove throws.
            hideIndex = hideIndex.Remove(hideIndex.LastIndexOf("-"));

            string sql = " update titles set title1='{0}',title2='{1}',title3='{2}',title4='{3}',title5='{4}',title6='{5}',"
             + "title7='{6}',title8='{7}',title9='{8}',title10='{9}',hideIndex='{10}' where id=1";
            sql = string.Format(sql, VFeiled1, VFeiled2, VFeiled3, VFeiled4, VFeiled5, VFeiled6, VFeiled7, VFeiled8, VFeiled9, VFeiled10, hideIndex);
            int result = DbSQL.ExecuteSql(sql);
            if (result == 1)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 获取item区，192字节的内容
        /// </summary>
        /// <returns></returns>
        public byte[] getItemData(int startIndex, int endIndex)
        {
            // Copies the inclusive range startIndex..endIndex, so (2, 3) yields two bytes; a range
            // past the array end makes Array.Copy throw.
            byte[] temp = new byte[endIndex - startIndex + 1];
            Array.Copy(ItemData, startIndex, temp, 0, temp.Length);

            return temp;
        }
        /// <summary>
        /// 获取Record区的一条记录
        /// </summary>
        /// <returns></returns>
        public byte[] getRecordData(int startIndex, int endIndex)
        {
            // Same inclusive copy over RecordData, so (12, 13) returns the two alcohol bytes.
            byte[] temp = new byte[endIndex - startIndex + 1];
            Array.Copy(RecordData, startIndex, temp, 0, temp.Length);

            return temp;
        }


        /// <summary>
        /// 导出excel模板时的表头字段
        /// </summary>
        /// <returns></returns>
        public override void getAllHeaderLineText(ref string[] headerline)
        {
            // Fixed 25-column layout: names at 0–8, captions at 12–21, and null at 9–11 and 22–24.
            // getQueryData builds the identical layout, so the two must change together.
            headerline = new string[] {   "Device", "Record No.", "Date/Time",
                                          "Calibration Date","Alcohol Content","Test Mode","",
                                          "GPSlo","GPSla",
                                          "","","","","","","","","","","","","","","",""};
            headerline[12] = VFeiled1;//厂号
            headerline[13] = VFeiled2;//测试地点
            headerline[14] = VFeiled3;//操作员身份
            headerline[15] = VFeiled4;//最高值
            headerline[16] = VFeiled5;//车牌号
            headerline[17] = VFeiled6;//开始值
            headerline[18] = VFeiled7;//结束值
            headerline[19] = VFeiled8;//民警证6位
            headerline[20] = VFeiled9;//车型
            headerline[21] = VFeiled10;//吨位值

            headerline[9] = null;
            headerline[10] = null;
            headerline[11] = null;
            headerline[22] = null;
            headerline[23] = null;
            headerline[24] = null;
            // Caption i sits at column i + 12 and is set to null unless flag i equals 1;
            // isTitleShow must hold at least ten bytes.
            for (int i = 0; i < 10; i++)
            {
                if (isTitleShow[i] != 1)
                {
                    headerline[i + 12] = null;

                }
            }
        }
        /// <summary>
        /// 根据条件查询
        /// </summary>
        /// <returns></returns>
        public override void getQueryData(string startTime, string endTime, string snNumber,
             ref List<MachineAlcoholeTest> Result, ref string[] titles)
        {
            //查询sqlite数据库
            string sql = string.Format("SELECT tb1.ID, * FROM tb1 WHERE "
                    + "(((tb1.[Device Number])='{0}') AND ((tb1.[Date Time])>#{1}# AND (tb1.[Date Time])<#{2}#))"
                    + " ORDER BY tb1.ID  ", (snNumber ?? "").Replace("'", "''"), (startTime ?? "").Replace("#", ""), (endTime ?? "").Replace("#", ""));

            // Reads the single titles row written by UpdateTitle; an empty result makes Rows[0]
            // throw.
            string sqlTitle = string.Format(" SELECT * FROM titles WHERE id=1  ");
            titles = new string[] {   "Device", "Record No.", "Date/Time",
                                          "Calibration Date","Alcohol Content","Test Mode","",
                                          "GPSlo","GPSla",
                                          "","","","","","","","","","","","","","","",""};
            DataSet dstitle = DbSQL.Query(sqlTitle);
            #region title1-10区
            titles[12] = dstitle.Tables[0].Rows[0]["title1"].ToString();//厂号
            titles[13] = dstitle.Tables[0].Rows[0]["title2"].ToString();//测试地点
            titles[14] = dstitle.Tables[0].Rows[0]["title3"].ToString();//操作员身份
            titles[15] = dstitle.Tables[0].Rows[0]["title4"].ToString();//最高值
            titles[16] = dstitle.Tables[0].Rows[0]["title5"].ToString();//车牌号
            titles[17] = dstitle.Tables[0].Rows[0]["title6"].ToString();//开始值
            titles[18] = dstitle.Tables[0].Rows[0]["title7"].ToString();//结束值
            titles[19] = dstitle.Tables[0].Rows[0]["title8"].ToString();//民警证6位
            titles[20] = dstitle.Tables[0].Rows[0]["title9"].ToString();//车型
            titles[21] = dstitle.Tables[0].Rows[0]["title10"].ToString();//吨位值
            titles[9] = null;
            titles[10] = null;
            titles[11] = null;
            titles[22] = null;
            titles[23] = null;
            titles[24] = null;
            string hideIndex = dstitle.Tables[0].Rows[0]["hideIndex"].ToString();
            string[] hideStrs = hideIndex.Split('-');
            // hideIndex "1-0-1" hides column 13 only, reversing the format built in UpdateTitle.
            for (int tempHideIndex = 0; tempHideIndex < hideStrs.Length; tempHideIndex++)
            {
                if (!hideStrs[tempHideIndex].Equals("1"))
                {
                    titles[12 + tempHideIndex] = null;
                }
            }
            #endregion
            //查询记录
            DataSet ds = DbSQL.Query(sql);
            // Each row becomes a new record appended to Result, which is not cleared first.
            // int.Parse, double.Parse and DateTime.Parse throw on empty or malformed cells.
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                DataTypeMercurySPA108B record = new DataTypeMercurySPA108B();
                #region field1-10值
                record.VDeviceID = ds.Tables[0].Rows[i]["Device Number"].ToString();
                record.VRecordIndex = int.Parse(ds.Tables[0].Rows[i]["fieldex1"].ToString());
                record.Vdatetime = DateTime.Parse(ds.Tables[0].Rows[i]["Date Time"].ToString());
                int unitcode = int.Parse(ds.Tables[0].Rows[i]["Unit"].ToString());
                record.VunitCode = getUnitName(unitcode);
                double valcohol = double.Parse(ds.Tables[0].Rows[i]["BrAC"].ToString());
                // The three-argument overload is used because the new record has no unitCode bytes
                // to read.
                record.vAlcoholString = record.getAcoholString(unitcode.ToString(), record.VunitCode, valcohol);
                record.VTestModle = getModeName(int.Parse(ds.Tables[0].Rows[i]["Test Mode"].ToString()));

                record.VCalibrationTime = DateTime.Parse(ds.Tables[0].Rows[i]["Calibrate Date"].ToString());
                record.VGPSLO = ds.Tables[0].Rows[i]["GPSLOD"].ToString();
                record.VGPSLA = ds.Tables[0].Rows[i]["GPSLAD"].ToString();
                record.VFeiled1Value = ds.Tables[0].Rows[i]["Field Name1"].ToString();
                record.VFeiled2Value = ds.Tables[0].Rows[i]["Field Name2"].ToString();
                record.VFeiled3Value = ds.Tables[0].Rows[i]["Field Name3"].ToString();
                record.VFeiled4Value = ds.Tables[0].Rows[i]["Field Name4"].ToString();
                record.VFeiled5Value = ds.Tables[0].Rows[i]["Field Name5"].ToString();
                record.VFeiled6Value = ds.Tables[0].Rows[i]["Field Name6"].ToString();
                record.VFeiled7Value = ds.Tables[0].Rows[i]["Field Name7"].ToString();
                record.VFeiled8Value = ds.Tables[0].Rows[i]["Field Name8"].ToString();
                record.VFeiled9Value = ds.Tables[0].Rows[i]["Field Name9"].ToString();
                record.VFeiled10Value = ds.Tables[0].Rows[i]["Field Name10"].ToString();

                Result.Add(record);
                #endregion
            }

            return;

        }
        #region 私有方法
        /// <summary>
        /// Maps unit codes 0–8 to unit labels; any other code returns "--".
        /// </summary>
        private string getUnitName(int ID)
        {
            string UNIT_MG_PER_100_ML = "mg/100mL";
            string UNIT_MG_PER_L = "mg/L";
            string UNIT_PcentABV = "%";
            string UNIT_G_PER_100_ML = "g/100mL";
            string UNIT_PERMILLE = "‰";
            string UNIT_UG_PER_100_ML = "ug/100mL";
            string UNIT_MG_PER_ML = "mg/mL";
            string UNIT_G_PER_L = "g/L";
            string UNIT_G_PER_210L = "g/210L";
            if (ID == 0)
            {
                return UNIT_MG_PER_100_ML;
            }
            else if (ID == 1)
            {
                return UNIT_MG_PER_L;
            }
            else if (ID == 2)
            {
                return UNIT_PcentABV;
            }
            else if (ID == 3)
            {
                return UNIT_G_PER_100_ML;
            }
            else if (ID == 4)
            {
                return UNIT_PERMILLE;
            }
            else if (ID == 5)
            {
                return UNIT_UG_PER_100_ML;
            }
            else if (ID == 6)
            {
                return UNIT_MG_PER_ML;
            }
            else if (ID == 7)
            {
                return UNIT_G_PER_L;
            }
            else if (ID == 8)
            {
                return UNIT_G_PER_210L;
            }
            return "--";
        }
        private string getModeName(int ID)
        {
            string TEST_MODE_AUTO = "Auto";
            string TEST_MODE_REFUSE = "Refuse";
            string TEST_MODE_MANUAL = "Manual";
            string TEST_MODE_DISCONTINUED = "Discontinued";
            // Keeps the low four bits, so 0x12 (18) becomes 2, "Refuse"; anything other than 0, 2,
            // 4 or 8 gives "--".
            ID = ID % 16;
            if (ID == 0)
            {
                return TEST_MODE_AUTO;
            }
            else if (ID == 2)
            {
                return TEST_MODE_REFUSE;
            }
            else if (ID == 4)
            {
                return TEST_MODE_MANUAL;
            }
            else if (ID == 8)
            {
                return TEST_MODE_DISCONTINUED;
            }
            return "--";
        }
        private double getAcohol(byte[] Alcohol)
        {
            double temp = 0.0;
            // Byte pair 01 25 becomes "01-25", then "0125"; each character is then read as one
            // decimal digit.
            string str = BitConverter.ToString(Alcohol);
            str = str.Remove(2, 1);

            string[] strTemp = new string[4];
            strTemp[0] = str.Substring(0, 1);
            strTemp[1] = str.Substring(1, 1);
            strTemp[2] = str.Substring(2, 1);
            strTemp[3] = str.Substring(3, 1);
            int utemp = int.Parse(BitConverter.ToString(unitCode));
            try
            {
                // Units 0 and 5 put the decimal point after the third digit (0125 gives 12.5);
                // other units put it after the first (0125 gives 0.125).
                if ((int.Parse(BitConverter.ToString(unitCode)) == 0) ||
               (int.Parse(BitConverter.ToString(unitCode)) == 5))
                {
                    temp = int.Parse(strTemp[0]) * 100 + int.Parse(strTemp[1]) * 10 + int.Parse(strTemp[2]) + int.Parse(strTemp[3]) * 0.1;
                }
                else
                {
                    temp = int.Parse(strTemp[0]) + int.Parse(strTemp[1]) * 0.1 + int.Parse(strTemp[2]) * 0.01 + int.Parse(strTemp[3]) * 0.001;
                }

            }
            catch (Exception)
            {

                // -1 marks a digit that would not parse, such as a hex letter.
                temp = -1;
            }
            return temp;
        }
        /// <summary>
        /// Depends on VAlcohol and VunitCode already being set by initRecord.
        /// </summary>
        private String getAcoholString()
        {
            int utemp = int.Parse(BitConverter.ToString(unitCode));
            if ((int.Parse(BitConverter.ToString(unitCode)) == 0) ||
               (int.Parse(BitConverter.ToString(unitCode)) == 5))
            {
                // 12.5 in unit 0 becomes "012.5mg/100mL"; 0.125 in unit 1 becomes "0.125mg/L".
                return VAlcohol.ToString("000.0") + VunitCode;
            }
            else
            {
                return VAlcohol.ToString("0.000") + VunitCode;
            }
        }

        /// <summary>
        /// Same formatting rule, but it takes the unit code as text, so records loaded from the
        /// database can use it.
        /// </summary>
        private String getAcoholString(string unitCode, string VunitCode, double Dvalcohol)
        {
            if ((int.Parse(unitCode) == 0) || (int.Parse(unitCode) == 5))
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
