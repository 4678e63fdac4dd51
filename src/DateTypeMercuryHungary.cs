/*
 * Decodes raw byte packets from an alcohol test device into readable values, and keeps a titles
 * table and a query path over stored results in step. initTitle takes a header packet into
 * ItemData, reads the record count, device ID, visibility flags, calibration date and ten custom
 * field titles, then writes the titles through UpdateTitle. initRecord takes one measurement
 * packet into RecordData and decodes the index, time, unit, alcohol value, temperature, mode and
 * ten field values, then hands them to InsertOrUpdateData. Most numbers are read by printing bytes
 * as hex and reparsing the digits as decimal, so the unit code must be decoded before the alcohol
 * value is decoded or formatted. getAllHeaderLineText relies on the flags set by initTitle, while
 * getQueryData rebuilds instances from the tb1 and titles tables without any packet.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;

namespace HID_PnP_Demo
{
    /// <summary>
    /// Each instance holds one parsed header or record: raw byte slices alongside the V-prefixed
    /// readable values decoded from them.
    /// </summary>
    internal class DateTypeMercuryHungary : MachineAlcoholeTest, ICloneable
    {
        /// <summary>
        /// Header packet buffer. initTitle replaces it with the caller's array, which must hold at
        /// least 242 bytes because getItemData reads up to index 241.
        /// </summary>
        public byte[] ItemData = new byte[256];
        /// <summary>
        /// Measurement packet buffer. initRecord replaces it with the caller's array, which must
        /// hold at least 244 bytes because the last slice ends at index 243.
        /// </summary>
        public byte[] RecordData = new byte[256];

        /// <summary>
        /// getQueryData and Clone use this constructor to build instances that are filled field by
        /// field rather than from a packet.
        /// </summary>
        public DateTypeMercuryHungary()
        {
        }
        public DateTypeMercuryHungary(string RecordOrTitle, byte[] initalData)
        {

        }
        /// <summary>
        /// Returns a new instance from the parameterless constructor, so none of this object's
        /// buffers or decoded values are carried into the result.
        /// </summary>
        public override object Clone()
        {
            return new DateTypeMercuryHungary();
        }
        /// <summary>
        /// Decodes one measurement packet in a fixed order: unitCode and VunitCode must be set
        /// before getAcohol and getAcoholString read them, and every value is set before
        /// InsertOrUpdateData runs at the end.
        /// </summary>
        public override void initRecord(byte[] initalData, string caliTime)
        {
            // The caller's array is kept by reference, not copied. Every slice below is an
            // inclusive index range into it.
            RecordData = initalData;
            //序号
            if (!BytesToInt16(ref VRecordIndex, getRecordData(3, 4)))
            {
                // If BytesToInt16 reports failure, the record index is marked with -1.
                VRecordIndex = -1;
            }
            //日期时间
            datetime = getRecordData(5, 10);
            //酒精单位
            unitCode = getRecordData(11, 11);           
            //酒精含量
            Alcohol = getRecordData(12, 13);
            //气温
            Temperature = getRecordData(15, 16);
            //检测模式
            TestModle = getRecordData(18, 18);
            //校准时间
            CalibrationTime = getRecordData(48, 50);

            // Each byte is printed as two hex digits joined by dashes and then read back as a
            // decimal number, so a byte 0x25 becomes the part 25. Prefixing 20 turns the two-digit
            // year into a four-digit one. A byte holding a hex letter makes int.Parse throw in the
            // loop below, which is outside the try.
            string caliT = "20" + BitConverter.ToString(CalibrationTime);
            string datetimeT = "20" + BitConverter.ToString(datetime);

            // dates takes six parts (year, month, day, hour, minute, second) and calidates takes
            // only the first three, matching the three calibration bytes. The loop runs over
            // dateParts, so it indexes caliDateParts only while i is below 3.
            int[] dates = new int[6];
            int[] calidates = new int[6];
            int i = 0;
            string[] dateParts = datetimeT.Split('-');
            string[] caliDateParts = caliT.Split('-');
            foreach (var item in dateParts)
            {
                dates[i] = int.Parse(item);
                if (i < 3)
                {
                    calidates[i] = int.Parse(caliDateParts[i]);
                }
                i++;
            }
            // An impossible value such as month 13 throws in the DateTime constructor and is
            // swallowed. Vdatetime and VCalibrationTime then keep whatever they held, and a
            // failure on the first also skips the second.
            try
            {
                Vdatetime = new DateTime(dates[0], dates[1], dates[2], dates[3], dates[4], dates[5]);
                VCalibrationTime = new DateTime(calidates[0], calidates[1], calidates[2], 0, 0, 0);
            }
            catch (Exception)
            {
            }

            // The single unit byte is read the same hex-as-decimal way: 0x08 gives 8 and the unit
            // name mcg/L.
            VunitCode = getUnitName(int.Parse(BitConverter.ToString(unitCode)));
            VAlcohol = getAcohol(Alcohol);
            // Both strings append VunitCode, so they must follow the line above. The manual and
            // passive-auto branches below overwrite only vAlcoholString.
            vAlcoholString = getAcoholString();
            v1AlcoholString = getAcoholString(1);
            // Temperature is read as a plain binary UInt16 in the machine's byte order, not digit
            // by digit like the other fields.
            VTemperature = BitConverter.ToUInt16(Temperature, 0);
            // Only the first mode byte is used, and getModeName keeps just its low four bits.
            VTestModle = getModeName(TestModle[0]);
            // In manual mode the measured value is replaced by a verdict: two zero alcohol bytes
            // give NEG with marker -98, and anything else gives POZ with marker -99.
            if (VTestModle.Equals("Manuális"))
            {
                if (Alcohol[0] == 0 && Alcohol[1] == 0)
                {
                    vAlcoholString = "NEG";
                    VAlcohol = -98;
                }
                else
                {
                    vAlcoholString = "POZ";
                    VAlcohol = -99;
                }
            }

            // Passive-auto mode uses the same NEG/-98 and POZ/-99 rule as manual mode.
            if (VTestModle.Equals("Passzív auto"))
            {
                if (Alcohol[0] == 0 && Alcohol[1] == 0)
                {
                    vAlcoholString = "NEG";
                    VAlcohol = -98;
                }
                else
                {
                    vAlcoholString = "POZ";
                    VAlcohol = -99;
                }
            }

            // Slices 1 and 8 are 18 bytes long and the others 16. The bytes in the gaps between
            // slices are not read.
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

            // ASCII decoding gives one character per byte, so the 18-character strings of fields 1
            // and 8 always have room for the two characters removed at positions 13 and 4.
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

            // Each decoded string is passed by reference to RemoveStringBehindZero, which can
            // replace it in place.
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

            // Runs last so that every decoded value above is in place when the record is handed on
            // together with caliTime.
            InsertOrUpdateData(caliTime);
        }
        /// <summary>
        /// Decodes the header packet and then stores its titles and flags through UpdateTitle, so
        /// isTitleShow and VDeviceID are set before that call reads them.
        /// </summary>
        public override void initTitle(byte[] initalData)
        {
            // Kept by reference like RecordData in initRecord. Slices below are inclusive ranges.
            ItemData = initalData;
            //记录总数
            string recordCountHex = BitConverter.ToString(getItemData(2, 3));
            // The two count bytes are joined as one big-endian hex number: 0x01,0x2C gives 012C,
            // which is 300.
            recordCount = Convert.ToInt16(recordCountHex.Replace("-", ""), 16);
            //标识号
            DeviceID = getItemData(4, 7);
            // The four ID bytes become an eight-character hex string without dashes, so
            // 00-12-AB-34 becomes 0012AB34. This string is the devID key used in the titles table.
            VDeviceID = BitConverter.ToString(DeviceID).Replace("-", "");
            //显示隐藏字段
            isTitleShow = getItemData(8, 17);
            //校准时间
            CalibrationTime = getItemData(18, 20);
            // The three calibration bytes form 20YY-MM-DD. DateTime.Parse depends on the current
            // culture, and a failed parse is swallowed, leaving VCalibrationTime unchanged.
            string calibrationT = "20" + BitConverter.ToString(CalibrationTime);
            try
            {
                VCalibrationTime = DateTime.Parse(calibrationT);
            }
            catch (Exception)
            {
            }

            // Title slices are 16 bytes each. Bytes 37-65, 114-129 and 178-193 lie between them
            // and are not read.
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

            VFeiled1 = System.Text.Encoding.ASCII.GetString(Feiled1);
            VFeiled2 = System.Text.Encoding.ASCII.GetString(Feiled2);
            VFeiled3 = System.Text.Encoding.ASCII.GetString(Feiled3);
            VFeiled4 = System.Text.Encoding.ASCII.GetString(Feiled4);
            VFeiled5 = System.Text.Encoding.ASCII.GetString(Feiled5);
            VFeiled6 = System.Text.Encoding.ASCII.GetString(Feiled6);
            VFeiled7 = System.Text.Encoding.ASCII.GetString(Feiled7);
            VFeiled8 = System.Text.Encoding.ASCII.GetString(Feiled8);
            VFeiled9 = System.Text.Encoding.ASCII.GetString(Feiled9);
            VFeiled10 = System.Text.Encoding.ASCII.GetString(Feiled10);

            // Same by-reference call as for the record values in initRecord.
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

            // Titles are written on every header decode, so the table follows the latest packet
            // for this device.
            UpdateTitle();
        }
        /// <summary>
        /// 更新title
        /// </summary>
        public override bool UpdateTitle()
        {
            // Each flag byte is written in decimal followed by a dash, so flags 1,0,1 build 1-0-1-
            // before the trailing dash is cut.
            string hideIndex = "";
            foreach (var item in isTitleShow)
            {
                hideIndex += item + "-";
            }
            // Remove at LastIndexOf needs at least one dash, so isTitleShow must hold at least one
            // byte.
            hideIndex = hideIndex.Remove(hideIndex.LastIndexOf("-"));
            // sqlu targets the fixed row id=1, sqlm the row for this device, and sqli a new row
            // carrying devID. Title texts and the device ID go through ReplaceAccessSPCharactors
            // before being placed between quotes.
            string strSql = " update titles set title1='{0}',title2='{1}',title3='{2}',title4='{3}',title5='{4}',title6='{5}',title7='{6}',title8='{7}',title9='{8}',title10='{9}',hideIndex='{10}' where id=1";
            string sqlu = string.Format(strSql, ReplaceAccessSPCharactors(VFeiled1), ReplaceAccessSPCharactors(VFeiled2)
            , ReplaceAccessSPCharactors(VFeiled3), ReplaceAccessSPCharactors(VFeiled4), ReplaceAccessSPCharactors(VFeiled5)
            , ReplaceAccessSPCharactors(VFeiled6), ReplaceAccessSPCharactors(VFeiled7), ReplaceAccessSPCharactors(VFeiled8)
            , ReplaceAccessSPCharactors(VFeiled9), ReplaceAccessSPCharactors(VFeiled10), hideIndex);

            string strSqlm = " update titles set title1='{0}',title2='{1}',title3='{2}',title4='{3}',title5='{4}',title6='{5}',title7='{6}',title8='{7}',title9='{8}',title10='{9}',hideIndex='{10}' where devID='{11}'";
            string sqlm = string.Format(strSqlm, ReplaceAccessSPCharactors(VFeiled1), ReplaceAccessSPCharactors(VFeiled2)
            , ReplaceAccessSPCharactors(VFeiled3), ReplaceAccessSPCharactors(VFeiled4), ReplaceAccessSPCharactors(VFeiled5)
            , ReplaceAccessSPCharactors(VFeiled6), ReplaceAccessSPCharactors(VFeiled7), ReplaceAccessSPCharactors(VFeiled8)
            , ReplaceAccessSPCharactors(VFeiled9), ReplaceAccessSPCharactors(VFeiled10), hideIndex, ReplaceAccessSPCharactors(VDeviceID));

            string strSqli = " insert into titles (title1,title2,title3,title4,title5,title6,title7,title8,title9,title10,hideIndex,devID)"
                    + "values ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')";
            string sqli = string.Format(strSqli, ReplaceAccessSPCharactors(VFeiled1), ReplaceAccessSPCharactors(VFeiled2), ReplaceAccessSPCharactors(VFeiled3),
                ReplaceAccessSPCharactors(VFeiled4), ReplaceAccessSPCharactors(VFeiled5),
                ReplaceAccessSPCharactors(VFeiled6), ReplaceAccessSPCharactors(VFeiled7), ReplaceAccessSPCharactors(VFeiled8), ReplaceAccessSPCharactors(VFeiled9),
                ReplaceAccessSPCharactors(VFeiled10), hideIndex, ReplaceAccessSPCharactors(VDeviceID));

            // sqlg only checks whether a row for this device exists; its GetSingle result is
            // tested for null, not read.
            string sqlg = string.Format("select * from titles where devID='{0}'", ReplaceAccessSPCharactors(VDeviceID));
            // With VFeiled10 null the shared row id=1 is updated. Every branch returns true only
            // when exactly one row is affected.
            if (VFeiled10 == null)
            {
                int res = DbSQL.ExecuteSql(sqlu);
                if (res == 1)
                {
                    return true;
                }
                return false;
            }

            // A row for this device exists, so that row is updated.
            object result = DbSQL.GetSingle(sqlg);
            if (result != null)
            {
                int res = DbSQL.ExecuteSql(sqlm);
                if (res == 1)
                {
                    return true;
                }
                return false;
            }

            // No row was found for the device, so a new titles row is inserted.
            int rees = DbSQL.ExecuteSql(sqli);
            if (rees == 1)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Copies an inclusive range, so (4, 7) returns 4 bytes. A range running past the end of
        /// ItemData makes Array.Copy throw.
        /// </summary>
        public byte[] getItemData(int startIndex, int endIndex)
        {
            byte[] bytes = new byte[endIndex - startIndex + 1];
            Array.Copy(ItemData, startIndex, bytes, 0, bytes.Length);
            return bytes;
        }
        /// <summary>
        /// Same inclusive copy over RecordData: (3, 4) returns bytes 3 and 4 as a two-byte array.
        /// </summary>
        public byte[] getRecordData(int startIndex, int endIndex)
        {
            byte[] bytes = new byte[endIndex - startIndex + 1];
            Array.Copy(RecordData, startIndex, bytes, 0, bytes.Length);
            return bytes;
        }
        /// <summary>
        /// Replaces headerline with a 25-slot array. Slots 0-5 hold fixed Hungarian labels and
        /// slots 12-21 the ten custom titles. All other slots end up null, including the
        /// Temperature and GPS labels set in the literal.
        /// </summary>
        public override void getAllHeaderLineText(ref string[] headerline)
        {
            headerline = new string[] { "Gyári azonosító","Mérés sorszáma", "Mérés időpontja"
            , "Kalibráció hatálya  lejáratának időpontja", "Mérés eredménye", "Mérési mód"
            ,"Temperature","GPSlo","GPSla","","","","","","","","","","","","","","","",""};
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
            // Slot 12+i is hidden unless flag i equals 1. isTitleShow must hold at least ten
            // bytes, as it does after initTitle.
            for (int i = 0; i < 10; i++)
            {
                if (isTitleShow[i] != 1)
                    headerline[i + 12] = null;
            }

        }
        /// <summary>
        /// Fills titles with the same 25-slot layout as getAllHeaderLineText but reads them from
        /// the titles table. It then appends one new instance per matching tb1 row to Result, which
        /// must already exist; entries already in Result are kept.
        /// </summary>
        public override void getQueryData(string startTime, string endTime, string snNumber, ref List<MachineAlcoholeTest> Result, ref string[] titles)
        {
            // The query uses Access-style #date# delimiters, so any # is stripped from the times
            // and a null time becomes empty. Both bounds are exclusive, and rows come back in ID
            // order.
            string strSql = string.Format("SELECT tb1.ID, * FROM tb1 WHERE (((tb1.[Device Number])='{0}') AND ((tb1.[Date Time])>#{1}# AND (tb1.[Date Time])<#{2}#)) ORDER BY tb1.ID  "
                , ReplaceAccessSPCharactors(snNumber), (startTime ?? "").Replace("#", ""), (endTime ?? "").Replace("#", ""));
            string sqlu = string.Format(" SELECT * FROM titles WHERE id=1  ");
            string sqlm = string.Format(" SELECT * FROM titles WHERE devID='{0}'", ReplaceAccessSPCharactors(snNumber));

            titles = new string[] { "Gyári azonosító", "Mérés sorszáma", "Mérés időpontja"
            , "Kalibráció hatálya  lejáratának időpontja", "Mérés eredménye", "Mérési mód"
            , "","GPSlo","GPSla","","","","","","","","","","","","","","","",""};

            // The device's own titles row is used when one exists, otherwise the shared row id=1.
            // Either way Rows[0] is read, so that row must be present.
            object result = DbSQL.GetSingle(sqlm);
            DataSet dstitle;
            if (result == null)
            {
                dstitle = DbSQL.Query(sqlu);
            }
            else
            {
                dstitle = DbSQL.Query(sqlm);
            }

            titles[12] = dstitle.Tables[0].Rows[0]["title1"].ToString();
            titles[13] = dstitle.Tables[0].Rows[0]["title2"].ToString();
            titles[14] = dstitle.Tables[0].Rows[0]["title3"].ToString();
            titles[15] = dstitle.Tables[0].Rows[0]["title4"].ToString();
            titles[16] = dstitle.Tables[0].Rows[0]["title5"].ToString();
            titles[17] = dstitle.Tables[0].Rows[0]["title6"].ToString();
            titles[18] = dstitle.Tables[0].Rows[0]["title7"].ToString();
            titles[19] = dstitle.Tables[0].Rows[0]["title8"].ToString();
            titles[20] = dstitle.Tables[0].Rows[0]["title9"].ToString();
            titles[21] = dstitle.Tables[0].Rows[0]["title10"].ToString();

            // Slots 6-11 and 22-24 are cleared as in getAllHeaderLineText, which also drops the
            // GPS labels set in the literal.
            titles[6] = null;
            titles[7] = null;
            titles[8] = null;
            titles[9] = null;
            titles[10] = null;
            titles[11] = null;
            titles[22] = null;
            titles[23] = null;
            titles[24] = null;

            // hideIndex is split back into flags: 1-0-1 keeps slots 12 and 14 and hides slot 13.
            // Slots beyond the stored flag count keep the title read for them.
            string titleshow = dstitle.Tables[0].Rows[0]["hideIndex"].ToString();
            string[] titleArr = titleshow.Split('-');
            for (int i = 0; i < titleArr.Length; i++)
            {
                if (!titleArr[i].Equals("1"))
                {
                    titles[12 + i] = null;
                }
            }

            DataSet ds = DbSQL.Query(strSql);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // Each row becomes a bare instance filled only from columns. The packet buffers
                // stay at their 256-byte defaults, and no NEG/POZ rule is applied.
                DateTypeMercuryHungary dateHungary = new DateTypeMercuryHungary();
                dateHungary.VDeviceID = ds.Tables[0].Rows[i]["Device Number"].ToString();
                // fieldex1 holds the record index. Any of these int.Parse, double.Parse or
                // DateTime.Parse calls throws on an empty or malformed cell, which ends the loop.
                dateHungary.VRecordIndex = int.Parse(ds.Tables[0].Rows[i]["fieldex1"].ToString());
                dateHungary.Vdatetime = DateTime.Parse(ds.Tables[0].Rows[i]["Date Time"].ToString());
                int unitcode = int.Parse(ds.Tables[0].Rows[i]["Unit"].ToString());
                dateHungary.VunitCode = getUnitName(unitcode);
                double valcohol = double.Parse(ds.Tables[0].Rows[i]["BrAC"].ToString());
                dateHungary.VAlcohol = valcohol;
                // The stored unit code and BrAC value are formatted with the three-argument
                // overload, because this instance has no unitCode bytes.
                dateHungary.vAlcoholString = getAcoholString(unitcode.ToString(), dateHungary.VunitCode, valcohol);
                dateHungary.VTestModle = getModeName(int.Parse(ds.Tables[0].Rows[i]["Test Mode"].ToString()));
                dateHungary.VCalibrationTime = DateTime.Parse(ds.Tables[0].Rows[i]["Calibrate Date"].ToString());
                dateHungary.VGPSLO = ds.Tables[0].Rows[i]["GPSLOD"].ToString();
                dateHungary.VGPSLA = ds.Tables[0].Rows[i]["GPSLAD"].ToString();

                dateHungary.VFeiled1Value = ds.Tables[0].Rows[i]["Field Name1"].ToString();
                dateHungary.VFeiled2Value = ds.Tables[0].Rows[i]["Field Name2"].ToString();
                dateHungary.VFeiled3Value = ds.Tables[0].Rows[i]["Field Name3"].ToString();
                dateHungary.VFeiled4Value = ds.Tables[0].Rows[i]["Field Name4"].ToString();
                dateHungary.VFeiled5Value = ds.Tables[0].Rows[i]["Field Name5"].ToString();
                dateHungary.VFeiled6Value = ds.Tables[0].Rows[i]["Field Name6"].ToString();
                dateHungary.VFeiled7Value = ds.Tables[0].Rows[i]["Field Name7"].ToString();
                dateHungary.VFeiled8Value = ds.Tables[0].Rows[i]["Field Name8"].ToString();
                dateHungary.VFeiled9Value = ds.Tables[0].Rows[i]["Field Name9"].ToString();
                dateHungary.VFeiled10Value = ds.Tables[0].Rows[i]["Field Name10"].ToString();
                Result.Add(dateHungary);
            }
        }
        /// <summary>
        /// Maps unit codes 0-8 to unit names; any other code gives --.
        /// </summary>
        private string getUnitName(int ID)
        {
            string mg100mL = "mg/100mL";
            string mgL = "mg/L";
            string percent = "%";
            string g100mL = "g/100mL";
            string permille = "‰";
            string ug100mL = "ug/100mL";
            string mgmL = "mg/mL";
            string gL = "g/L";

            string mcgL = "mcg/L";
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
                return permille;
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
                return mcgL;
            }


            else
            {
                return "--";
            }
        }
        private string getModeName(int ID)
        {
            string active = "Aktív";
            string refused = "Megtadadva";
            string manual = "Manuális";
            string interrupted = "Megszakított";
            string passiveAuto = "Passzív auto";
            // For a non-negative code the remainder keeps the low four bits, so 0x15 (21) gives 5
            // and Passzív auto. Codes 0 and 1 both mean Aktív, and 3, 6, 7 and 9-15 give --.
            ID = ID % 16;
            if (ID == 0)
            {
                return active;
            }
            else if (ID == 1)
            {
                return active;
            }
            else if (ID == 2)
            {
                return refused;
            }
            else if (ID == 4)
            {
                return manual;
            }
            else if (ID == 8)
            {
                return interrupted;
            }
            else if (ID == 5)
            {
                return passiveAuto;
            }
            else
            {
                return "--";
            }
        }

        /// <summary>
        /// Reads the two alcohol bytes as four decimal digits and scales them by unit, so bytes
        /// 0x01,0x23 give the digits 0, 1, 2, 3.
        /// </summary>
        private double getAcohol(byte[] Alcohol)
        {
            double acohol = 0;
            // ToString gives 01-23, and removing the dash at index 2 leaves 0123.
            string AComTemp = BitConverter.ToString(Alcohol).Remove(2,1);
            string[] AComStr = new string[4];
            AComStr[0] = AComTemp.Substring(0, 1);
            AComStr[1] = AComTemp.Substring(1, 1);
            AComStr[2] = AComTemp.Substring(2, 1);
            AComStr[3] = AComTemp.Substring(3, 1);
            // The unit byte is parsed outside the try, so a unit byte holding a hex letter throws
            // to the caller.
            int unitC = int.Parse(BitConverter.ToString(unitCode));

            try
            {
                switch (unitC)
                {
                    case 0:
                        // Units 0 and 5 keep one decimal, so 0123 gives 12.3.
                        acohol = int.Parse(AComStr[0]) * 100 + int.Parse(AComStr[1]) * 10 + int.Parse(AComStr[2]) + int.Parse(AComStr[3]) * 0.1;
                        break;
                    case 5:
                        acohol = int.Parse(AComStr[0]) * 100 + int.Parse(AComStr[1]) * 10 + int.Parse(AComStr[2]) + int.Parse(AComStr[3]) * 0.1;
                        break;
                    case 8:
                        // Unit 8 is a whole number: 0123 gives 123, and digits with a nonzero lead
                        // such as 1234 give 1234.
                        if (AComStr[0] == "0")
                        {
                            acohol = int.Parse(AComStr[1]) * 100 + int.Parse(AComStr[2]) * 10 + int.Parse(AComStr[3]);
                        }
                        else
                        {
                            acohol = int.Parse(AComStr[0]) * 1000 + int.Parse(AComStr[1]) * 100 + int.Parse(AComStr[2]) * 10 + int.Parse(AComStr[3]);
                        }
                        break;
                    default:
                        // All other units keep three decimals, so 0123 gives 0.123.
                        acohol = int.Parse(AComStr[0]) + int.Parse(AComStr[1]) * 0.1 + int.Parse(AComStr[2]) * 0.01 + int.Parse(AComStr[3]) * 0.001;
                        break;
                }
            }
            catch (Exception)
            {
                // A digit that is a hex letter makes int.Parse throw, and the value becomes -1.
                acohol = -1;
            }

            return acohol;
        }

        /// <summary>
        /// Appends VunitCode to VAlcohol. The pattern 000.0 pads to three whole digits, so 12.3 in
        /// unit 0 gives 012.3mg/100mL, unit 8 gives for example 123mcg/L, and other units for
        /// example 0.123mg/L.
        /// </summary>
        private string getAcoholString()
        {
            int unitC = int.Parse(BitConverter.ToString(unitCode));
            switch (unitC)
            {
                case 0:
                    return VAlcohol.ToString("000.0") + VunitCode;
                case 5:
                    return VAlcohol.ToString("000.0") + VunitCode;
                case 8:
                    return VAlcohol.ToString("000") + VunitCode;
                default:
                    return VAlcohol.ToString("0.000") + VunitCode;
            }
        }

        /// <summary>
        /// Produces the same text as the parameterless overload, from the same fields.
        /// </summary>
        private string getAcoholString(int sql)
        {
            int unitC = int.Parse(BitConverter.ToString(unitCode));
            switch (unitC)
            {
                case 0:
                    return VAlcohol.ToString("000.0") + VunitCode;
                case 5:
                    return VAlcohol.ToString("000.0") + VunitCode;
                case 8:
                    return VAlcohol.ToString("000") + VunitCode;
                default:
                    return VAlcohol.ToString("0.000") + VunitCode;
            }
        }

        /// <summary>
        /// Takes the unit code, unit name and value as arguments, so rows read from the database
        /// can be formatted without packet bytes. The unitCode and VunitCode parameters hide the
        /// fields of the same names.
        /// </summary>
        private string getAcoholString(string unitCode, string VunitCode, double Dvalcohol)
        {

            // The unit code text must parse as an integer, or int.Parse throws.
            switch (int.Parse(unitCode))
            {
                case 0:
                    return Dvalcohol.ToString("000.0") + VunitCode;
                case 5:
                    return Dvalcohol.ToString("000.0") + VunitCode;
                case 8:
                    return Dvalcohol.ToString("000") + VunitCode;
                default:
                    return Dvalcohol.ToString("0.000") + VunitCode;
            }
        }
    }
}
