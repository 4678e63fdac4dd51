/*
 * Decodes fixed-layout byte buffers from a device into readable values, and moves them into and
 * out of a database through DbSQL. initTitle slices ItemData into a record count, a device ID, ten
 * visibility flags, a calibration date and ten label strings, then calls UpdateTitle to write the
 * labels and flags to the titles table. initRecord slices RecordData into index, timestamp, unit,
 * reading, temperature and mode bytes plus ten field strings. It decodes them with getAcohol,
 * getUnitName and getModeName and hands the result to InsertOrUpdateData. getAllHeaderLineText and
 * getQueryData both fill the same 25-slot header array, in which slots 12 to 21 hold the ten
 * labels and are nulled when hidden; getQueryData also rebuilds one object for each matching tb1
 * row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;

namespace HID_PnP_Demo
{
    /// <summary>
    /// Overrides MachineAlcoholeTest's parsing, header, query and clone members with the byte
    /// offsets and formats for one buffer layout; the decoded fields such as Vdatetime, VAlcohol
    /// and VFeiled1 are declared in the base class.
    /// </summary>
    class DataTypeMercury : MachineAlcoholeTest,ICloneable
    {
        /// <summary>
        /// Title data
        /// </summary>
        public byte[] ItemData = new byte[256];
        /// <summary>
        /// Original data records
        /// </summary>
        public byte[] RecordData = new byte[256];
       
        public DataTypeMercury()
        {
            
        }
        public DataTypeMercury(string RecordOrTitle,byte[] initalData)
        {
        }
        /// <summary>
        /// Returns a new instance from the parameterless constructor, so none of this object's
        /// buffers or decoded values carry over to the clone.
        /// </summary>
        public override Object Clone()
        {
            return new DataTypeMercury();
        }
        /// <summary>
        /// Initializes the record.
        /// </summary>
        /// <param name="initalData">The inital data.</param>
        public override void initRecord(byte[] initalData, string caliTime)
        {
            // Keeps a reference to the caller's array, not a copy. The array needs at least 244
            // bytes, or the last slice below makes Array.Copy throw.
            this.RecordData = initalData;
            // BytesToInt16 reports failure through its return value; on failure the record index
            // becomes -1 and no exception is raised.
            if (!BytesToInt16(ref VRecordIndex, this.getRecordData(3, 4)))
                VRecordIndex = -1;

            // Offsets are inclusive at both ends, so 5..10 gives six bytes, which become year,
            // month, day, hour, minute and second below.
            datetime = getRecordData(5, 10);
            unitCode = getRecordData(11, 11);
            // Bytes 14 and 17 fall between the slices and are not read.
            Alcohol = getRecordData(12, 13);
            Temperature = getRecordData(15, 16);
            TestModle = getRecordData(18, 18);
            byte[] AlcoholDetectState = getRecordData(19, 19);
            byte[] AlcoholDetectMode = getRecordData(20, 20);
            CalibrationTime = getRecordData(48, 50);



            // BitConverter.ToString writes each byte as two hex digits joined by dashes, so bytes
            // 0x12 and 0x34 become "12-34". Prefixing "20" puts the century in front of the first
            // (year) byte.
            string calibrataTime = "20" + BitConverter.ToString(CalibrationTime);
            string datatime = "20" + BitConverter.ToString(datetime);
            int[] _Vdatetime, _VCalibrationTime;
            _Vdatetime = new int[6];
            _VCalibrationTime = new int[6];
            int _i = 0;
            // Each dash-separated pair is parsed as a decimal number, so a byte is read as two
            // decimal digits: 0x12 gives 12, not 18. A pair holding a hex letter makes int.Parse
            // throw FormatException here, outside the try below.
            foreach (string s in datatime.Split('-'))
            {
                _Vdatetime[_i] = int.Parse(s);
                // The calibration string has only three parts (year, month, day), so it is read
                // only while _i is below 3.
                if (_i < 3)
                    _VCalibrationTime[_i] = int.Parse(calibrataTime.Split('-')[_i]);
                _i++;
            }
            // An out-of-range part such as month 0 or 13 makes the DateTime constructor throw. The
            // empty catch leaves the earlier values in place, and if the first constructor throws,
            // the calibration date is not set either.
            try
            {
                Vdatetime = new DateTime(_Vdatetime[0], _Vdatetime[1], _Vdatetime[2], _Vdatetime[3], _Vdatetime[4], _Vdatetime[5]);

                VCalibrationTime = new DateTime(_VCalibrationTime[0], _VCalibrationTime[1], _VCalibrationTime[2], 0, 0, 0);
            }
            catch (Exception)
            {
            }
            // The unit byte is decoded the same way as the date bytes: 0x08 gives "08", parsed as
            // 8, which getUnitName maps to "mcg/L".
            VunitCode = getUnitName(int.Parse(BitConverter.ToString(unitCode)));
            // getAcohol and both getAcoholString overloads read unitCode, and the string overloads
            // also read VAlcohol and VunitCode, so these calls must stay after those assignments.
            VAlcohol = getAcohol(Alcohol);
            vAlcoholString = getAcoholString();
            v1AlcoholString = getAcoholString(1);

            // BitConverter uses the machine's byte order; on a little-endian machine the bytes
            // 0x2C, 0x01 give 300.
            VTemperature = BitConverter.ToUInt16(Temperature, 0);
            VTestModle = getModeName(TestModle[0]);

            // When the mode byte is 0x11, the numeric reading is replaced. State byte 0x33 sets
            // the text "Alcohol Detected" and VAlcohol to -99; any other state sets "No Alcohol"
            // and -98. v1AlcoholString keeps the numeric text formatted above.
            if (AlcoholDetectMode[0] == 0x11)
            {
                if (AlcoholDetectState[0] == 0x33)
                {
                    vAlcoholString = "Alcohol Detected";
                    VAlcohol = -99;
                }
                else
                {
                    vAlcoholString = "No Alcohol";
                    VAlcohol = -98;
                }
            }


            // Slices 1 and 8 are 18 bytes long and the others are 16. The Remove calls below take
            // two characters out of each long one, so all ten strings start at 16 characters.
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
            
            // ASCII decoding gives one character per byte. Remove(13, 2) drops characters 13 and
            // 14 of the 18, and Remove(4, 2) further down drops characters 4 and 5, counting from
            // zero.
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
            
            // Each string is passed by reference, so RemoveStringBehindZero can replace the field
            // itself.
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
            // Runs last, once every decoded field above has been set.
            InsertOrUpdateData(caliTime);
        }
        /// <summary>
        /// Initializes the title.
        /// </summary>
        /// <param name="initalData">The inital data.</param>
        public override void initTitle(byte[] initalData)
        {
            // As in initRecord, the caller's array is kept by reference; it needs at least 242
            // bytes for the last slice.
            this.ItemData = initalData;
            string recordC = BitConverter.ToString(getItemData(2, 3));
            // Bytes 2 and 3 are read big-endian as hex, so 0x01, 0x02 give "0102", which is 258.
            // Convert.ToInt16 with base 16 reads 8000 and above as negative, so 0x80, 0x00 gives
            // -32768.
            recordCount = Convert.ToInt16(recordC.Replace("-", ""), 16);
            DeviceID = getItemData(4, 7);
            // Four bytes become eight hex digits with the dashes removed, for example 0x12, 0x34,
            // 0xAB, 0xCD gives "1234ABCD". This string is the devID key in titles.
            VDeviceID = BitConverter.ToString(DeviceID).Replace("-", "");
            // Ten flags, one per label. A flag of exactly 1 keeps its label in
            // getAllHeaderLineText; any other value hides it.
            isTitleShow = getItemData(8, 17);
            CalibrationTime = getItemData(18, 20);
            // Unlike initRecord, this passes the whole three-part string to DateTime.Parse; a
            // failed parse is swallowed and VCalibrationTime keeps its earlier value.
            string calibrataTime = "20" + BitConverter.ToString(CalibrationTime);
            try
            {
                VCalibrationTime = DateTime.Parse(calibrataTime);
            }
            catch (Exception)
            {
            }

            // Label slices are 16 bytes, except label 2 (37..51), which is 15. Gaps such as 52..65
            // and 114..145 are not read.
            Feiled1 = getItemData(21, 36);
            Feiled2 = getItemData(37, 51);
            Feiled3 = getItemData(66, 81);
            Feiled4 = getItemData(82, 97);
            Feiled5 = getItemData(98, 113);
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


            // Every initTitle call therefore writes to the database.
            UpdateTitle();
        }
        /// <summary>
        /// Chooses one of three statements. When VFeiled10 is null, it updates the shared row id=1;
        /// otherwise it updates the row whose devID matches VDeviceID if one exists, or inserts a
        /// new row for that device. It returns true only when exactly one row is affected.
        /// </summary>
        override public bool UpdateTitle()
        {
            String hideIndex = "";
            // Joins the flag bytes as decimal numbers with dashes: flags 1, 0, 1 give "1-0-1-"
            // before the trailing dash is cut off. getQueryData splits this text apart again. An
            // empty isTitleShow leaves no dash, and Remove(-1) then throws.
            foreach (byte b in isTitleShow)
                hideIndex += b + "-";
            hideIndex = hideIndex.Remove(hideIndex.LastIndexOf("-"));

            {
                // Every label passes through ReplaceAccessSPCharactors before it is placed inside
                // quotes; hideIndex holds only digits and dashes.
                string insert_sql = " update titles set title1='{0}',title2='{1}',title3='{2}',title4='{3}',title5='{4}',title6='{5}',title7='{6}',title8='{7}',title9='{8}',title10='{9}',hideIndex='{10}' where id=1";
                string insert_sql_more = " update titles set title1='{0}',title2='{1}',title3='{2}',title4='{3}',title5='{4}',title6='{5}',title7='{6}',title8='{7}',title9='{8}',title10='{9}',hideIndex='{10}' where devID='{11}'";
             
                string insert = string.Format(insert_sql, ReplaceAccessSPCharactors(VFeiled1), ReplaceAccessSPCharactors(VFeiled2), ReplaceAccessSPCharactors(VFeiled3), ReplaceAccessSPCharactors(VFeiled4),
                    ReplaceAccessSPCharactors(VFeiled5), ReplaceAccessSPCharactors(VFeiled6), ReplaceAccessSPCharactors(VFeiled7), ReplaceAccessSPCharactors(VFeiled8),
                    ReplaceAccessSPCharactors(VFeiled9), ReplaceAccessSPCharactors(VFeiled10),hideIndex);

                string insert_more = string.Format(insert_sql_more, ReplaceAccessSPCharactors(VFeiled1), ReplaceAccessSPCharactors(VFeiled2), ReplaceAccessSPCharactors(VFeiled3), ReplaceAccessSPCharactors(VFeiled4),
                    ReplaceAccessSPCharactors(VFeiled5), ReplaceAccessSPCharactors(VFeiled6), ReplaceAccessSPCharactors(VFeiled7), ReplaceAccessSPCharactors(VFeiled8),
                    ReplaceAccessSPCharactors(VFeiled9), ReplaceAccessSPCharactors(VFeiled10), hideIndex, ReplaceAccessSPCharactors(VDeviceID));


                string insert1 = string.Format(" insert into titles (title1,title2,title3,title4,title5,title6,title7,title8,title9,title10,hideIndex,devID)values ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')",
                    ReplaceAccessSPCharactors(VFeiled1), ReplaceAccessSPCharactors(VFeiled2), ReplaceAccessSPCharactors(VFeiled3), ReplaceAccessSPCharactors(VFeiled4),
          ReplaceAccessSPCharactors(VFeiled5), ReplaceAccessSPCharactors(VFeiled6), ReplaceAccessSPCharactors(VFeiled7), ReplaceAccessSPCharactors(VFeiled8),
          ReplaceAccessSPCharactors(VFeiled9), ReplaceAccessSPCharactors(VFeiled10), hideIndex, ReplaceAccessSPCharactors(VDeviceID));


                // A non-null result from GetSingle selects the update of the device's own row, and
                // a null result selects the insert.
                string devSel = string.Format("select * from titles where devID='{0}'", VDeviceID);

                if (VFeiled10 == null)
                {
                    // Any affected-row count other than 1, including 0 when row id=1 does not
                    // exist, gives false.
                    int getRowsAffects = DbSQL.ExecuteSql(insert);
                    if (getRowsAffects == 1)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (DbSQL.GetSingle(devSel) != null)
                    {
                        int getRowsAffects = DbSQL.ExecuteSql(insert_more);
                        if (getRowsAffects == 1)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        int getRowsAffects = DbSQL.ExecuteSql(insert1);

                        if (getRowsAffects == 1)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                   
                }


            }
        }


        /// <summary>
        /// Get title items
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="endIndex">The end index.</param>
        public byte[] getItemData(int startIndex, int endIndex)
        {
            // Both indexes are inclusive, so (2, 3) copies two bytes. An end index past the end of
            // ItemData makes Array.Copy throw ArgumentException.
            byte[] buffer = new byte[endIndex - startIndex + 1];
            Array.Copy(ItemData, startIndex, buffer, 0, buffer.Length);
            return buffer;
        }
        /// <summary>
        /// Get raw data
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="endIndex">The end index.</param>
        public byte[] getRecordData(int startIndex, int endIndex)
        {
            // Same inclusive slicing over RecordData. Each call returns a new array, so the fields
            // filled from it do not share storage with the raw record.
            byte[] buffer = new byte[endIndex - startIndex + 1];
            Array.Copy(RecordData, startIndex, buffer, 0, buffer.Length);
            return buffer;
        }
        /// <summary>
        /// data header
        /// </summary>
        /// <param name="headerline">The headerline.</param>
        public override void getAllHeaderLineText(ref string[] headerline)
        {
            // Slots 0..5 hold fixed column names, slots 12..21 take the ten labels, and the rest
            // end up null.
            headerline = new string[25] {
            "Device",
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




            // Temperature and the GPS slots are cleared even though they are named above, so only
            // slots 0..5 and the visible labels stay non-null.
            headerline[6] = null;
            headerline[7] = null;
            headerline[8] = null;
            headerline[9] = null;
            headerline[10] = null;
            headerline[11] = null;
            headerline[22] = null;
            headerline[23] = null;
            headerline[24] = null;




            // isTitleShow must hold at least ten flags. Label i is kept only when flag i is
            // exactly 1, so a flag of 2 hides its label just as 0 does.
            for (int i = 0; i < 10; i++)
            {
                if (isTitleShow[i] != 1)
                {
                    headerline[i + 12] = null;
                }
            }
        }
        /// <summary>
        /// Loads the label row and then the stored records for one device within a time range. It
        /// returns the header array through titles and appends one new object per row to Result,
        /// which must already exist.
        /// </summary>
        public override void getQueryData(string startTime, string endTime, string snNumber, ref List<MachineAlcoholeTest> Result, ref string[] titles)
        {
            // Single quotes in the serial number are doubled, and '#' is stripped from the times
            // because Access SQL wraps date literals in '#'. Both time bounds are exclusive.
            string safeSn = snNumber == null ? null : snNumber.Replace("'", "''");
            string safeStart = startTime == null ? null : startTime.Replace("#", "");
            string safeEnd = endTime == null ? null : endTime.Replace("#", "");
            string sel_1 = String.Format("SELECT tb1.ID, * FROM tb1 WHERE (((tb1.[Device Number])='{0}') AND ((tb1.[Date Time])>#{1}# AND (tb1.[Date Time])<#{2}#)) ORDER BY tb1.ID  ", safeSn, safeStart, safeEnd);

            string sel_2 = String.Format(" SELECT * FROM titles WHERE id=1  ");
            string sel_2_more = String.Format(" SELECT * FROM titles WHERE devID='{0}'", safeSn);
            // Same 25-slot layout as getAllHeaderLineText, except slot 6 starts empty; it is
            // nulled below in any case.
            titles = new string[25] {
            "Device",
            "Record No.",
            "Date/Time",
            "Calibration Date",
            "Alcohol Content",
            "Test Mode",
            "",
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
            ""
        };

            // When the device has no titles row of its own, GetSingle yields null and the shared
            // row id=1 supplies the labels. The chosen query must return at least one row, or
            // Rows[0] throws.
            object infoTotal = DbSQL.GetSingle(sel_2_more);

            DataSet title;
            if (infoTotal == null)
            {
                title = DbSQL.Query(sel_2);//titles
            }
            else
            {
                title = DbSQL.Query(sel_2_more);
            }
            // Slots 12..21 take title1..title10 as text; a DBNull cell becomes an empty string
            // through ToString.
            titles[12] = title.Tables[0].Rows[0]["title1"].ToString();
            titles[13] = title.Tables[0].Rows[0]["title2"].ToString();
            titles[14] = title.Tables[0].Rows[0]["title3"].ToString();
            titles[15] = title.Tables[0].Rows[0]["title4"].ToString();
            titles[16] = title.Tables[0].Rows[0]["title5"].ToString();
            titles[17] = title.Tables[0].Rows[0]["title6"].ToString();
            titles[18] = title.Tables[0].Rows[0]["title7"].ToString();
            titles[19] = title.Tables[0].Rows[0]["title8"].ToString();
            titles[20] = title.Tables[0].Rows[0]["title9"].ToString();
            titles[21] = title.Tables[0].Rows[0]["title10"].ToString();

            titles[6] = null;
            titles[7] = null;
            titles[8] = null;
            titles[9] = null;
            titles[10] = null;     
            titles[11] = null;
            titles[22] = null;
            titles[23] = null;
            titles[24] = null;

            // hideIndex is the dash-joined flag text written by UpdateTitle. Each part other than
            // "1" hides its label, so "1-0-1" nulls titles[13].
            String hideIndex = title.Tables[0].Rows[0]["hideIndex"].ToString();
            string[] _title = hideIndex.Split('-');


            for (int i = 0; i < _title.Length; i++)
            {
                if (!_title[i].Equals("1"))
                {
                    titles[12 + i] = null;
                }
            }
            // Cells are read by column name and parsed with int, double and DateTime parsers, so
            // an empty or malformed cell throws and ends the whole load.
            DataSet ds = DbSQL.Query(sel_1);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                DataTypeMercury mt = new DataTypeMercury();
                mt.VDeviceID = ds.Tables[0].Rows[i]["Device Number"].ToString();
                mt.VRecordIndex = int.Parse(ds.Tables[0].Rows[i]["fieldex1"].ToString());
                mt.Vdatetime = DateTime.Parse(ds.Tables[0].Rows[i]["Date Time"].ToString());
                int unit = int.Parse(ds.Tables[0].Rows[i]["Unit"].ToString());
                mt.VunitCode = getUnitName(unit);
                double val = double.Parse(ds.Tables[0].Rows[i]["BrAC"].ToString());
                mt.VAlcohol = val;
                // The stored BrAC value is formatted with the unit code as text, and the
                // detect-mode text from initRecord is not rebuilt here; a value of -99 with unit 0
                // prints "-099.0mg/100mL".
                mt.vAlcoholString = mt.getAcoholString(unit + "", mt.VunitCode, val);
                mt.VTestModle = getModeName(int.Parse(ds.Tables[0].Rows[i]["Test Mode"].ToString()));
                mt.VCalibrationTime = DateTime.Parse(ds.Tables[0].Rows[i]["Calibrate Date"].ToString());
                mt.VGPSLO = ds.Tables[0].Rows[i]["GPSLOD"].ToString();
                mt.VGPSLA = ds.Tables[0].Rows[i]["GPSLAD"].ToString();
                mt.VFeiled1Value = ds.Tables[0].Rows[i]["Field Name1"].ToString();
                mt.VFeiled2Value = ds.Tables[0].Rows[i]["Field Name2"].ToString();
                mt.VFeiled3Value = ds.Tables[0].Rows[i]["Field Name3"].ToString();
                mt.VFeiled4Value = ds.Tables[0].Rows[i]["Field Name4"].ToString();
                mt.VFeiled5Value = ds.Tables[0].Rows[i]["Field Name5"].ToString();
                mt.VFeiled6Value = ds.Tables[0].Rows[i]["Field Name6"].ToString();
                mt.VFeiled7Value = ds.Tables[0].Rows[i]["Field Name7"].ToString();
                mt.VFeiled8Value = ds.Tables[0].Rows[i]["Field Name8"].ToString();
                mt.VFeiled9Value = ds.Tables[0].Rows[i]["Field Name9"].ToString();
                mt.VFeiled10Value = ds.Tables[0].Rows[i]["Field Name10"].ToString();





                Result.Add(mt);
            }

        }
        /// <summary>
        /// Get alcohol content unit
        /// </summary>
        private String getUnitName(int ID)
        {
            string unitName1 = "mg/100mL";
            string unitName2 = "mg/L";
            string unitName3 = "%";
            string unitName4 = "g/100mL";
            string unitName5 = "‰";
            string unitName6 = "ug/100mL";
            string unitName7 = "mg/mL";
            string unitName8 = "g/L";
            string unitName9 = "mcg/L";
            // Codes 0..8 map to the nine names above, in order; any other code, including a
            // negative one, gives "--".
            if (ID == 0)
                return unitName1;
            if (ID == 1)
                return unitName2;
            if (ID == 2)
                return unitName3;
            if (ID == 3)
                return unitName4;
            if (ID == 4)
                return unitName5;
            if (ID == 5)
                return unitName6;
            if (ID == 6)
                return unitName7;
            if (ID == 7)
                return unitName8;
            if (ID == 8)
                return unitName9;
            return "--";
        }
        /// <summary>
        /// Get test mode
        /// </summary>
        private string getModeName(int ID)
        {
            string name1 = "Auto";
            string name2 = "Refuse";
            string name3 = "Manual";
            string name4 = "Discontinued";
            // Only the low four bits count: 0x24 is 36, and 36 % 16 = 4 gives "Manual". A negative
            // ID stays negative after % and falls through to "--".
            ID = ID % 16;
            if (ID == 0)
                return name1;
            if (ID == 1)
                return name1;
            if (ID == 2)
                return name2;
            if (ID == 4)
                return name3;
            if (ID == 8)
                return name4;
            return "--";
        }
        /// <summary>
        /// 得到酒精含量大小
        /// </summary>
        private double getAcohol(byte[] Alcohol)
        {
            double alcohol = 0;


            // Two bytes become text such as "01-23"; removing the dash at index 2 leaves four
            // characters, one per nibble.
            string alcoholStr = BitConverter.ToString(Alcohol).Remove(2, 1);
            string[] alc = new string[4] { alcoholStr.Substring(0, 1), alcoholStr.Substring(1, 1), alcoholStr.Substring(2, 1), alcoholStr.Substring(3, 1) };
            // Parsed outside the try, so a unit byte containing a hex letter throws here instead
            // of producing -1.
            int unit = int.Parse(BitConverter.ToString(unitCode));

            try
            {
                // The unit decides where the decimal point goes. For bytes 0x01, 0x23, units 0 and
                // 5 give 0*100 + 1*10 + 2 + 3*0.1 = 12.3, unit 8 gives 123, and any other unit
                // gives 0 + 0.1 + 0.02 + 0.003 = 0.123.
                switch (unit)
                {
                    case (0):
                        alcohol = int.Parse(alc[0]) * 100 + int.Parse(alc[1]) * 10 + int.Parse(alc[2]) + int.Parse(alc[3]) * 0.1;
                        break;
                    case (5):
                        alcohol = int.Parse(alc[0]) * 100 + int.Parse(alc[1]) * 10 + int.Parse(alc[2]) + int.Parse(alc[3]) * 0.1;
                        break;
                    case (8):
                        if (alc[0] == "0")
                            alcohol = int.Parse(alc[1]) * 100 + int.Parse(alc[2]) * 10 + int.Parse(alc[3]);
                        else
                            alcohol = int.Parse(alc[0]) * 1000 + int.Parse(alc[1]) * 100 + int.Parse(alc[2]) * 10 + int.Parse(alc[3]);
                        break;
                    default:
                        alcohol = int.Parse(alc[0]) + int.Parse(alc[1]) * 0.1 + int.Parse(alc[2]) * 0.01 + int.Parse(alc[3]) * 0.001;
                        break;

                }
            }
            catch (Exception)
            {
                // A nibble from A to F fails int.Parse, and the reading becomes -1.
                alcohol = -1;
            }
            return alcohol;
        }
        /// <summary>
        /// Get alcohol
        /// </summary>
        /// <returns></returns>
        private String getAcoholString()
        {
            // Formats to the precision getAcohol produced for the same unit: 12.3 with unit 0
            // gives "012.3mg/100mL", 123 with unit 8 gives "123mcg/L", and 0.123 with unit 1 gives
            // "0.123mg/L".
            int unit = int.Parse(BitConverter.ToString(unitCode));

            switch (unit)
            {
                case (0):
                    return VAlcohol.ToString("000.0") + VunitCode;
                case (5):
                    return VAlcohol.ToString("000.0") + VunitCode;
                case (8):
                    return VAlcohol.ToString("000") + VunitCode;

                default:
                    return VAlcohol.ToString("0.000") + VunitCode;

            }
        }
        /// <summary>
        /// Gives the same text as the parameterless overload, from the same unitCode, VAlcohol and
        /// VunitCode fields.
        /// </summary>
        private String getAcoholString(int sql)
        {

            int unit = int.Parse(BitConverter.ToString(unitCode));

            switch (unit)
            {
                case (0):
                    return VAlcohol.ToString("000.0") + VunitCode;
                case (5):
                    return VAlcohol.ToString("000.0") + VunitCode;
                case (8):
                    return VAlcohol.ToString("000") + VunitCode;

                default:
                    return VAlcohol.ToString("0.000") + VunitCode;
            }

        }

        /// <summary>
        /// Uses the same formats as the other overloads, but takes the unit code as decimal text
        /// and the unit name and value as arguments, which hide the fields of the same name.
        /// getQueryData calls it for rows that have no raw bytes; non-numeric unit text makes
        /// int.Parse throw.
        /// </summary>
        private String getAcoholString(String unitCode, string VunitCode, double Dvalcohol)
        {
            int unit = int.Parse(unitCode);

            switch (unit)
            {
                case (0):
                    return Dvalcohol.ToString("000.0") + VunitCode;
                case (5):
                    return Dvalcohol.ToString("000.0") + VunitCode;
                case (8):
                    return Dvalcohol.ToString("000") + VunitCode;

                default:
                    return Dvalcohol.ToString("0.000") + VunitCode;
            }
        }
        
    }
}
