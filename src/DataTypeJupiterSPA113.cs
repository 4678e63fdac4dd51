/*
 * Turns the device's raw byte blocks into display values and database rows, and reads those rows
 * back. initTitle slices a title block of at least 466 bytes into ten titles with show flags and
 * writes them to the single titles row through UpdateTitle. initRecord slices a record block of at
 * least 244 bytes into time, unit, alcohol, temperature, mode and ten field texts, then calls
 * InsertOrUpdateData. Date and alcohol bytes are printed as hex and the digits parsed as decimal,
 * so they must hold BCD. getQueryData rebuilds column titles from the titles row and one new
 * instance per matching tb1 row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using HID_PnP_Demo.Common;

using System.Data.OleDb;
using System.Data;

namespace HID_PnP_Demo
{
    //Instance of init the record and item data 
    class DataTypeJupiterSPA113 : MachineAlcoholeTest, ICloneable
    {
        /// <summary>
        /// Replaced by the array given to initTitle; the 512-byte default is only what getItemData
        /// slices before that.
        /// </summary>
        public byte[] ItemData = new byte[512];       //item data bytes store all the item data from the device and save in database 
        /// <summary>
        /// Replaced by the array given to initRecord; getRecordData always slices whichever array
        /// is current.
        /// </summary>
        public byte[] RecordData = new byte[256];     //record data bytes store all the record data from the device and save in database 
       
        /// <summary>
        /// Returns a fresh empty instance; no decoded values or byte blocks are carried over to the
        /// copy.
        /// </summary>
        public override object Clone()
        {
            return new DataTypeJupiterSPA113();
        }

        public DataTypeJupiterSPA113()
        {

        }
        public DataTypeJupiterSPA113(string RecordOrTitle, byte[] initalData)
        {
        }

        /// <summary>
        /// Decoding depends on order: unitCode must be set before getAcohol, and VunitCode and
        /// VAlcohol before getAcoholString; caliTime is only passed on to InsertOrUpdateData at the
        /// end.
        /// </summary>
        public override void initRecord(byte[] initalData, string caliTime)
        {
            // The array must be at least 244 bytes long, since the last field slice ends at index
            // 243.
            RecordData = initalData;              //Set the default device record value
            // When BytesToInt16 reports failure for bytes 3..4, the record index is set to -1.
            if (!BytesToInt16(ref VRecordIndex, getRecordData(3, 4)))
            {
                VRecordIndex = -1;
            }
            // Offsets are fixed: six time bytes 5..10, one unit byte 11, two alcohol bytes 12..13,
            // two temperature bytes 15..16, one mode byte 18 and three calibration bytes 48..50.
            datetime = getRecordData(5, 10);
            unitCode = getRecordData(11, 11);
            Alcohol = getRecordData(12, 13);
            Temperature = getRecordData(15, 16);
            TestModle = getRecordData(18, 18);
            CalibrationTime = getRecordData(48, 50);

            // BitConverter prints each byte as two hex digits joined by dashes, and the "20"
            // prefix turns the first two-digit part into a four-digit year; a byte 0x12 prints as
            // "12", which int.Parse below reads as twelve, so this only works for BCD bytes.
            string caliTimeStr = "20" + BitConverter.ToString(CalibrationTime);
            string datetimeStr = "20" + BitConverter.ToString(datetime);

            int[] arrData = { 0, 0, 0, 0, 0, 0 };
            int[] arrData2 = { 0, 0, 0, 0, 0, 0 };

            int intCount = 0;
            // The time string splits into six parts: year, month, day, hour, minute, second. A
            // byte holding a hex letter, such as 0x1A, makes int.Parse throw here, outside the try
            // below.
            foreach (string strData in datetimeStr.Split(new string[] { "-" }, StringSplitOptions.None))
            {
                arrData[intCount] = int.Parse(strData);
                // The calibration block has only three bytes, so only its first three parts (year,
                // month, day) are taken.
                if (intCount < 3)
                {
                    arrData2[intCount] = int.Parse(caliTimeStr.Split(new string[] { "-" }, StringSplitOptions.None)[intCount]);
                }
                intCount++;
            }
            // An impossible value, such as month 0 or hour 25, makes the constructor throw; the
            // exception is swallowed and the rest of the block is skipped, so a bad record time
            // also leaves VCalibrationTime unchanged.
            try
            {
                Vdatetime = new DateTime(arrData[0], arrData[1], arrData[2], arrData[3], arrData[4], arrData[5]);
                VCalibrationTime = new DateTime(arrData2[0], arrData2[1], arrData2[2], 0, 0, 0);
            }
            catch (Exception)
            {

            }
            // The unit byte is read the same way: 0x05 prints as "05" and maps to "ug/100mL". This
            // must precede getAcoholString, which appends VunitCode.
            VunitCode = getUnitName(int.Parse(BitConverter.ToString(unitCode)));
            VAlcohol = getAcohol(Alcohol);
            vAlcoholString = getAcoholString();
            // Temperature is the raw 16-bit value of bytes 15..16 in the machine's byte order,
            // with no BCD decoding.
            VTemperature = BitConverter.ToUInt16(Temperature, 0);
            // Only the first mode byte is used; getModeName keeps its low four bits.
            VTestModle = getModeName(TestModle[0]);

            // Fields 1 and 8 span 18 bytes and the others 16; the two longer ones are cut to 16
            // characters below.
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

            // ASCII decoding gives one character per byte, so Remove(13, 2) drops characters 13
            // and 14 of field 1, and Remove(4, 2) below drops characters 4 and 5 of field 8.
            VFeiled1Value = System.Text.Encoding.ASCII.GetString(Feiled1Value).Remove(13, 2);
            VFeiled2Value = System.Text.Encoding.ASCII.GetString(Feiled2Value);
            VFeiled3Value = System.Text.Encoding.ASCII.GetString(Feiled3Value);
            VFeiled4Value = System.Text.Encoding.ASCII.GetString(Feiled4Value);
            VFeiled5Value = System.Text.Encoding.ASCII.GetString(Feiled5Value);
            VFeiled6Value = System.Text.Encoding.ASCII.GetString(Feiled6Value);
            VFeiled7Value = System.Text.Encoding.ASCII.GetString(Feiled7Value);
            VFeiled8Value = System.Text.Encoding.ASCII.GetString(Feiled8Value).Remove(4, 2);
            VFeiled9Value = System.Text.Encoding.ASCII.GetString(Feiled9Value);
            VFeiled10Value = System.Text.Encoding.ASCII.GetString(Feiled10Value);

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

            // Persisting comes last, once every decoded value above is set.
            InsertOrUpdateData(caliTime);
        }

        /// <summary>
        /// The array must be at least 466 bytes long, since the last title second half ends at
        /// index 465.
        /// </summary>
        public override void initTitle(byte[] initalData)
        {
            ItemData = initalData;
            // The record count is two big-endian bytes: 0x01, 0x2C print as "01-2C", become "012C"
            // and parse as 300. Convert.ToInt16 with base 16 reads values from 0x8000 up as
            // negative, so 0xFFFF gives -1.
            string strCountOfRecord = BitConverter.ToString(getItemData(2, 3));
            recordCount = Convert.ToInt16(strCountOfRecord.Replace("-", ""), 16);
            // Three ID bytes become six hex digits with no dashes, for example 0x01, 0xA2, 0x3F
            // give "01A23F".
            DeviceID = getItemData(4, 6);
            VDeviceID = BitConverter.ToString(DeviceID).Replace("-", "");
            // Ten show flags, one per title in order; a flag of exactly 1 keeps the title in
            // getAllHeaderLineText, and UpdateTitle stores the flags as hideIndex.
            isTitleShow = getItemData(7, 16);
            CalibrationTime = getItemData(17, 19);
            string caliTimeStr = "20" + BitConverter.ToString(CalibrationTime);
            // If the calibration text does not parse as a date, VCalibrationTime keeps its
            // previous value.
            try
            {
                VCalibrationTime = DateTime.Parse(caliTimeStr);
            }
            catch (Exception)
            {

            }
            // Each title is a 16-byte first half plus a 16-byte second half; the blocks are not
            // evenly spaced, so each offset is listed and the bytes between them are never read.
            Feiled1 = getItemData(20, 35);   //title1
            byte[] backup1 = getItemData(66, 81);
            Feiled2 = getItemData(82, 97);   //title2
            byte[] backup2 = getItemData(98, 113);
            Feiled3 = getItemData(130, 145); //title3
            byte[] backup3 = getItemData(146, 161);
            Feiled4 = getItemData(162, 177); //title4
            byte[] backup4 = getItemData(194, 209);
            Feiled5 = getItemData(210, 225); //title5
            byte[] backup5 = getItemData(226, 241);
            Feiled6 = getItemData(258, 273); //title6
            byte[] backup6 = getItemData(274, 289);
            Feiled7 = getItemData(290, 305); //title7
            byte[] backup7 = getItemData(322, 337);
            Feiled8 = getItemData(338, 353); //title8
            byte[] backup8 = getItemData(354, 369);
            Feiled9 = getItemData(386, 401); //title9
            byte[] backup9 = getItemData(402, 417);
            Feiled10 = getItemData(418, 433);//title10
            byte[] backup10 = getItemData(450, 465);

            // NULs are stripped from both halves before joining, so a short first half leaves no
            // padding inside the title; a title can reach 32 characters.
            VFeiled1 = System.Text.Encoding.ASCII.GetString(Feiled1).Replace("\0", "") + System.Text.Encoding.ASCII.GetString(backup1).Replace("\0", "");
            VFeiled2 = System.Text.Encoding.ASCII.GetString(Feiled2).Replace("\0", "") + System.Text.Encoding.ASCII.GetString(backup2).Replace("\0", "");
            VFeiled3 = System.Text.Encoding.ASCII.GetString(Feiled3).Replace("\0", "") + System.Text.Encoding.ASCII.GetString(backup3).Replace("\0", "");
            VFeiled4 = System.Text.Encoding.ASCII.GetString(Feiled4).Replace("\0", "") + System.Text.Encoding.ASCII.GetString(backup4).Replace("\0", "");
            VFeiled5 = System.Text.Encoding.ASCII.GetString(Feiled5).Replace("\0", "") + System.Text.Encoding.ASCII.GetString(backup5).Replace("\0", "");
            VFeiled6 = System.Text.Encoding.ASCII.GetString(Feiled6).Replace("\0", "") + System.Text.Encoding.ASCII.GetString(backup6).Replace("\0", "");
            VFeiled7 = System.Text.Encoding.ASCII.GetString(Feiled7).Replace("\0", "") + System.Text.Encoding.ASCII.GetString(backup7).Replace("\0", "");
            VFeiled8 = System.Text.Encoding.ASCII.GetString(Feiled8).Replace("\0", "") + System.Text.Encoding.ASCII.GetString(backup8).Replace("\0", "");
            VFeiled9 = System.Text.Encoding.ASCII.GetString(Feiled9).Replace("\0", "") + System.Text.Encoding.ASCII.GetString(backup9).Replace("\0", "");
            VFeiled10 = System.Text.Encoding.ASCII.GetString(Feiled10).Replace("\0", "") + System.Text.Encoding.ASCII.GetString(backup10).Replace("\0", "");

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

            // Runs after the other string cleanup and before UpdateTitle, which pastes these
            // values straight into SQL text between single quotes.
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
        /// Returns true only when ExecuteSql reports exactly one affected row for the titles row
        /// with id 1.
        /// </summary>
        public override bool UpdateTitle()
        {
            string hideIndex = "";
            // Flags are written as decimal numbers joined by dashes, so flags 1, 0, 1 give
            // "1-0-1-" before the trailing dash is cut off.
            foreach (byte b in isTitleShow)
            {
                hideIndex += b + "-";
            }
            // An empty flag array leaves hideIndex empty, LastIndexOf returns -1 and Remove
            // throws.
            hideIndex = hideIndex.Remove(hideIndex.LastIndexOf("-"));
            string sqlstr = " update titles set title1='{0}',title2='{1}',title3='{2}',title4='{3}',title5='{4}',title6='{5}',title7='{6}',title8='{7}',title9='{8}',title10='{9}',hideIndex='{10}' where id=1";
            sqlstr = string.Format(sqlstr, VFeiled1, VFeiled2, VFeiled3, VFeiled4, VFeiled5, VFeiled6, VFeiled7, VFeiled8, VFeiled9, VFeiled10, hideIndex);
            int result = DbSQL.ExecuteSql(sqlstr);
            if (result == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Both ends are inclusive: (2, 3) copies two bytes. A range running past the end of
        /// ItemData makes Array.Copy throw.
        /// </summary>
        public byte[] getItemData(int startIndex, int endIndex)
        {
            byte[] resultData = new byte[endIndex - startIndex + 1];
            Array.Copy(ItemData, startIndex, resultData, 0, resultData.Length);
            return (resultData);
        }

        /// <summary>
        /// Same inclusive slicing over RecordData, e.g. (48, 50) returns three bytes.
        /// </summary>
        public byte[] getRecordData(int startIndex, int endIndex)
        {
            byte[] resultData = new byte[endIndex - startIndex + 1];
            Array.Copy(RecordData, startIndex, resultData, 0, resultData.Length);
            return (resultData);
        }

        public override void getAllHeaderLineText(ref string[] headerline)
        {
            // 25 column slots: 0-5 and 7-8 are fixed labels and 12-21 receive the ten titles; the
            // remaining slots are set to null below.
            headerline = new string[] { "Device"                 //0
                                                        ,"Record No."             //1
                                                        ,"Date/Time"              //2
                                                        ,"Calibration Date"       //3
                                                        ,"Alcohol Content"        // 4
                                                        ,"Test Mode"              // 5
                                                        ,""                          // 6
                                                        ,"GPSlo"                      // 7
                                                        ,"GPSla"                      // 8
                                                        ,""                         // 9
                                                        ,""                       // 10
                                                        ,""                        // 11
                                                        ,""                       // 12
                                                        ,""                        // 13
                                                        ,""                       // 14
                                                        ,""                        // 15
                                                        ,""                       // 16
                                                        ,""                        // 17
                                                        ,""                       // 18
                                                        ,""                        // 19
                                                        ,""                       // 20
                                                        ,""                        // 21
                                                        ,""                       // 22
                                                        ,""                        // 23
                                                        ,""                       // 24
                                                    };
            //Title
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
            headerline[9] = null;
            headerline[10] = null;
            headerline[11] = null;
            headerline[22] = null;
            headerline[23] = null;
            headerline[24] = null;
            // A title slot stays only when its flag from initTitle is exactly 1; any other value,
            // such as 0 or 2, nulls it. isTitleShow needs at least ten entries.
            for (int i = 0; i < 10; i++)
            {
                if (isTitleShow[i] != 1)
                {
                    headerline[12 + i] = null;
                }
            }
        }

        public override void getQueryData(string startTime, string endTime, string snNumber, ref List<MachineAlcoholeTest> Result, ref string[] titles)
        {
            // Single quotes are doubled so the serial number stays inside its quoted literal, and
            // # is removed from the times because the query wraps them in # date delimiters; null
            // inputs become empty strings.
            string safeSnNumber = (snNumber ?? "").Replace("'", "''");
            string safeStartTime = (startTime ?? "").Replace("#", "");
            string safeEndTime = (endTime ?? "").Replace("#", "");
            // Both time bounds are strict, so rows stamped exactly at startTime or endTime are
            // excluded; rows come back in ID order.
            string dataTableSQL = string.Format("SELECT tb1.ID, * FROM tb1 WHERE (((tb1.[Device Number])='{0}') AND ((tb1.[Date Time])>#{1}# AND (tb1.[Date Time])<#{2}#)) ORDER BY tb1.ID  ", safeSnNumber, safeStartTime, safeEndTime);
            string titleTableSQL = string.Format(" SELECT * FROM titles WHERE id=1  ");
            // Same 25-slot layout as getAllHeaderLineText, but titles and flags come from the
            // stored titles row instead of the last title block.
            titles = new string[] { "Device"                 //0
                                                            ,"Record No."             //1
                                                            ,"Date/Time"              //2
                                                            ,"Calibration Date"       //3
                                                            ,"Alcohol Content"        // 4
                                                            ,"Test Mode"              // 5
                                                            ,""                          // 6
                                                            ,"GPSlo"                      // 7
                                                            ,"GPSla"                      // 8
                                                            ,""                         // 9
                                                            ,""                       // 10
                                                            ,""                        // 11
                                                            ,""                       // 12
                                                            ,""                        // 13
                                                            ,""                       // 14
                                                            ,""                        // 15
                                                            ,""                       // 16
                                                            ,""                        // 17
                                                            ,""                       // 18
                                                            ,""                        // 19
                                                            ,""                       // 20
                                                            ,""                        // 21
                                                            ,""                       // 22
                                                            ,""                        // 23
                                                            ,""                       // 24
                                                    };
            // The titles row must exist: an empty result makes Rows[0] throw.
            DataSet titleData = DbSQL.Query(titleTableSQL);
            titles[12] = titleData.Tables[0].Rows[0]["title1"].ToString();
            titles[13] = titleData.Tables[0].Rows[0]["title2"].ToString();
            titles[14] = titleData.Tables[0].Rows[0]["title3"].ToString();
            titles[15] = titleData.Tables[0].Rows[0]["title4"].ToString();
            titles[16] = titleData.Tables[0].Rows[0]["title5"].ToString();
            titles[17] = titleData.Tables[0].Rows[0]["title6"].ToString();
            titles[18] = titleData.Tables[0].Rows[0]["title7"].ToString();
            titles[19] = titleData.Tables[0].Rows[0]["title8"].ToString();
            titles[20] = titleData.Tables[0].Rows[0]["title9"].ToString();
            titles[21] = titleData.Tables[0].Rows[0]["title10"].ToString();
            titles[6] = null;
            titles[9] = null;
            titles[10] = null;
            titles[11] = null;
            titles[22] = null;
            titles[23] = null;
            titles[24] = null;
            // hideIndex holds the dash-joined flags written by UpdateTitle, e.g.
            // "1-0-1-1-1-1-1-1-1-1" hides only title 2.
            string strHideIndex = titleData.Tables[0].Rows[0]["hideIndex"].ToString();
            string[] strArrayShowHide = strHideIndex.Split(new string[] { "-" }, StringSplitOptions.None);

            // One pass per stored flag: an empty hideIndex splits to a single empty entry and
            // hides only title 1, fewer than ten flags leave the remaining titles shown, and more
            // than thirteen would index past slot 24.
            for (int i = 0; i < strArrayShowHide.Length; i++)
            {
                if (!strArrayShowHide[i].Equals("1"))
                {
                    titles[12 + i] = null;
                }
            }


            DataSet queryResult = DbSQL.Query(dataTableSQL);

            // Each row becomes a new instance filled only with display values; no byte blocks are
            // decoded. Numeric and date columns go through int.Parse, double.Parse and
            // DateTime.Parse, so an empty or malformed cell throws.
            for (int i = 0; i < queryResult.Tables[0].Rows.Count; i++)
            {
                DataTypeJupiterSPA113 dataType = new DataTypeJupiterSPA113();
                dataType.VDeviceID = queryResult.Tables[0].Rows[i]["Device Number"].ToString();
                // The record number comes from the fieldex1 column.
                dataType.VRecordIndex = int.Parse(queryResult.Tables[0].Rows[i]["fieldex1"].ToString());
                dataType.Vdatetime = DateTime.Parse(queryResult.Tables[0].Rows[i]["Date Time"].ToString());
                int unitCodeIndex = int.Parse(queryResult.Tables[0].Rows[i]["Unit"].ToString());
                dataType.VunitCode = getUnitName(unitCodeIndex);
                double alcoholValue = double.Parse(queryResult.Tables[0].Rows[i]["BrAC"].ToString());
                // Uses the overload that takes the unit code and value directly, e.g. unit "5" and
                // 12.3 give "012.3ug/100mL".
                dataType.vAlcoholString = dataType.getAcoholString(unitCodeIndex.ToString(), dataType.VunitCode, alcoholValue);
                dataType.VTestModle = getModeName(int.Parse(queryResult.Tables[0].Rows[i]["Test Mode"].ToString()));
                dataType.VCalibrationTime = DateTime.Parse(queryResult.Tables[0].Rows[i]["Calibrate Date"].ToString());
                dataType.VGPSLO =queryResult.Tables[0].Rows[i]["GPSLOD"].ToString();
                dataType.VGPSLA = queryResult.Tables[0].Rows[i]["GPSLAD"].ToString();
                    
                dataType.VFeiled1Value= queryResult.Tables[0].Rows[i]["Field Name1"].ToString();
                dataType.VFeiled2Value = queryResult.Tables[0].Rows[i]["Field Name2"].ToString();
                dataType.VFeiled3Value =  queryResult.Tables[0].Rows[i]["Field Name3"].ToString();
                dataType.VFeiled4Value =  queryResult.Tables[0].Rows[i]["Field Name4"].ToString(); 
                dataType.VFeiled5Value =   queryResult.Tables[0].Rows[i]["Field Name5"].ToString();
                dataType.VFeiled6Value = queryResult.Tables[0].Rows[i]["Field Name6"].ToString(); 
                dataType.VFeiled7Value= queryResult.Tables[0].Rows[i]["Field Name7"].ToString();
                dataType.VFeiled8Value =queryResult.Tables[0].Rows[i]["Field Name8"].ToString();                 
                dataType.VFeiled9Value =queryResult.Tables[0].Rows[i]["Field Name9"].ToString();
                dataType.VFeiled10Value = queryResult.Tables[0].Rows[i]["Field Name10"].ToString();                

                Result.Add(dataType);
            }
        }

        //Set the unit of the Alcohol
        private string getUnitName(int ID)
        {
            string mg_100ml = "mg/100mL";
            string mg_L = "mg/L";
            string percent = "%";
            string g_100ml = "g/100mL";
            string permille = "\u2030"; //‰
            string ug_100ml = "ug/100mL";
            string mg_ml = "mg/mL";
            string g_L_EU = "g/L";
            string g_L_US = "g/210L";
            // Unit codes 0 to 8 map to fixed labels; any other code yields "--".
            switch (ID)
            {
                case 0:
                    return mg_100ml;
                case 1:
                    return mg_L;
                case 2:
                    return percent;
                case 3:
                    return g_100ml;
                case 4:
                    return permille;
                case 5:
                    return ug_100ml;
                case 6:
                    return mg_ml;
                case 7:
                    return g_L_EU;
                case 8:
                    return g_L_US;
                default:
                    return "--";
            }
        }

        //Get the mode of  record
        private string getModeName(int ID)
        {
            string Auto = "Auto";
            string Refuse = "Refuse";
            string Manual = "Manual";
            string Discontinued = "Discontinued";
            // Only the low four bits count, so 0x24 becomes 4 and maps to "Manual"; only 0, 2, 4
            // and 8 have names, and any other remainder yields "--".
            ID %= 0x10;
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
                default:
                    return "--";
            }
        }

        //Convert the hex value  to the display value
        private double getAcohol(byte[] Alcohol)
        {
            double value = 0;
            // Two BCD bytes print as "12-34", and removing the dash leaves the four digits "1234".
            string tempAContent = BitConverter.ToString(Alcohol).Remove(2, 1);
            string[] ResultAContent = new string[4];
            ResultAContent[0] = tempAContent.Substring(0, 1);
            ResultAContent[1] = tempAContent.Substring(1, 1);
            ResultAContent[2] = tempAContent.Substring(2, 1);
            ResultAContent[3] = tempAContent.Substring(3, 1);
            int unitFlag = int.Parse(BitConverter.ToString(unitCode));
            try
            {
                // For unit codes 0 and 5 the digits mean hundreds, tens, ones and tenths (1234
                // gives 123.4); for every other unit they mean ones down to thousandths (1234
                // gives 1.234).
                if (int.Parse(BitConverter.ToString(unitCode)) == 0 || int.Parse(BitConverter.ToString(unitCode)) == 5)
                {
                    value = int.Parse(ResultAContent[0]) * 100 + int.Parse(ResultAContent[1]) * 10 + int.Parse(ResultAContent[2]) + int.Parse(ResultAContent[3]) * 0.1;
                }
                else
                {
                    value = int.Parse(ResultAContent[0]) + int.Parse(ResultAContent[1]) * 0.1 + int.Parse(ResultAContent[2]) * 0.01 + int.Parse(ResultAContent[3]) * 0.001;
                }
            }
            catch (Exception)
            {
                // A hex letter in any digit makes int.Parse throw, and the value becomes -1.
                value = -1;
            }
            return value;
        }

        /// <summary>
        /// Codes 0 and 5 get three leading digits and one decimal, e.g. 12.3 becomes "012.3";
        /// others get three decimals, e.g. 1.234 stays "1.234". The -1 error value prints as
        /// "-001.0" or "-1.000", and the unit label is appended directly.
        /// </summary>
        private string getAcoholString()
        {
            int unitInt = int.Parse(BitConverter.ToString(unitCode));
            if (int.Parse(BitConverter.ToString(unitCode)) == 0 || int.Parse(BitConverter.ToString(unitCode)) == 5)     //mg/100ml ug/100ml
            {
                return (VAlcohol.ToString("000.0") + VunitCode);
            }
            else           //mg/l g/100ml mg/ml g/l
            {
                return (VAlcohol.ToString("0.000") + VunitCode);
            }
        }

        /// <summary>
        /// The parameters shadow the unitCode and VunitCode fields, so this formats from the given
        /// code text and value alone, with the same rules as the overload above.
        /// </summary>
        private string getAcoholString(string unitCode, string VunitCode, double Dvalcohol)
        {
            if (int.Parse(unitCode) == 0 || int.Parse(unitCode) == 5)     //mg/100ml ug/100ml
            {
                return (Dvalcohol.ToString("000.0") + VunitCode);
            }
            else           //mg/l g/100ml mg/ml g/l
            {
                return (Dvalcohol.ToString("0.000") + VunitCode);
            }
        }

    }
}
