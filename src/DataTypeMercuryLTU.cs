/*
 * Decodes fixed-layout 256-byte buffers into alcohol test data, stores it in a database through
 * DbSQL, and reads it back for display. initTitle reads a header buffer: record count, device ID,
 * calibration date, ten custom column titles and their show/hide flags. It then saves the titles
 * with UpdateTitle. initRecord reads one test record, including its date, unit, alcohol digits,
 * temperature, mode and ten text fields, and passes it to InsertOrUpdateData. getQueryData
 * rebuilds records and column titles from the tables for one device and date range. Inside
 * initRecord the steps depend on order: unitCode must be read before getAcohol runs, and VAlcohol
 * and VunitCode must be set before the alcohol strings are formatted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace HID_PnP_Demo
{

    /// <summary>
    /// Fills the inherited decoded fields (VDeviceID, VFeiled1..10, VAlcohol and so on) from the
    /// raw buffers held below. getQueryData creates one fresh instance for each database row and
    /// fills only the display fields from columns.
    /// </summary>
    class DataTypeMercuryLTU : MachineAlcoholeTest, ICloneable
    {
        //标题数据
        public byte[] ItemData = new byte[256];

        //记录数据
        public byte[] RecordData = new byte[256];

        public DataTypeMercuryLTU()
        {

        }

        public DataTypeMercuryLTU(string RecordOrTitle, byte[] initalData)
        {
       
        }
     

        /// <summary>
        /// Returns an instance built by the parameterless constructor. No buffers or decoded values
        /// are carried over to it.
        /// </summary>
        public override object Clone()
        {
            return new DataTypeMercuryLTU();
        }

        /// <summary>
        /// Decodes one record buffer into the inherited fields and then saves it. The order
        /// matters: unitCode is read before getAcohol and getAcoholString use it, and
        /// InsertOrUpdateData runs last, once every V field is set. caliTime is only passed through
        /// to InsertOrUpdateData.
        /// </summary>
        public override void initRecord(byte[] initalData,string caliTime)
        {
            RecordData = initalData;
            // The record index comes from bytes 3–4. When the inherited BytesToInt16 reports
            // failure, the index becomes -1.
            if (!BytesToInt16(ref VRecordIndex, getRecordData(3, 4)))
                VRecordIndex = -1;

            // Record layout: bytes 5–10 hold the date and time (six bytes), byte 11 the unit code,
            // bytes 12–13 the alcohol digits, bytes 15–16 the temperature and byte 18 the test
            // mode.
            datetime = getRecordData(5, 10);
            unitCode = getRecordData(11, 11);
            Alcohol = getRecordData(12, 13);
            Temperature = getRecordData(15, 16);
            TestModle = getRecordData(18, 18);

            // The calibration date takes three bytes (48–50), which are later read as year, month
            // and day.
            CalibrationTime = getRecordData(48, 50);

            // Fields 1 and 8 take 18 bytes each and the other eight take 16. Each field's two
            // extra bytes are cut from the decoded text further down, and the bytes between fields
            // are skipped.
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

            #region 转换数据类型
            // Each byte is read as two decimal digits taken from its hex text. For example, bytes
            // 23 05 17 10 30 00 give "2023-05-17-10-30-00", and splitting that on '-' yields 2023,
            // 5, 17, 10, 30, 0.
            string caliTimeStr = "20" + BitConverter.ToString(CalibrationTime);
            string datetimeStr = "20" + BitConverter.ToString(datetime);


            int[] timeRecord = new int[6];
            int[] caliTimeInts = new int[6];
            int i = 0;
            // The date string always splits into six parts, one per byte. On each of the first
            // three passes, the calibration string is split again to take year, month and day.
            // int.Parse sits outside the try, so a byte holding a hex digit A–F throws
            // FormatException out of initRecord.
            foreach (string str in datetimeStr.Split('-'))
            {
                timeRecord[i] = int.Parse(str);
                if (i < 3)
                {
                    caliTimeInts[i] = int.Parse(caliTimeStr.Split('-')[i]);
                }
                i++;
            }
            // An impossible date, such as month 00 or 13, makes the DateTime constructor throw.
            // The catch then leaves Vdatetime and VCalibrationTime at their earlier values. If the
            // first assignment fails, the second never runs.
            try
            {
                Vdatetime = new DateTime(timeRecord[0],timeRecord[1],timeRecord[2],timeRecord[3], timeRecord[4], timeRecord[5]);
                VCalibrationTime = new DateTime(caliTimeInts[0], caliTimeInts[1], caliTimeInts[2], 0, 0, 0);
            }
            catch (Exception)
            { }
            // The unit byte is read the same way, as the decimal value of its hex text. For
            // example, 0x01 gives "01", then 1, then "mg/L". A byte of 0x10 gives 10, which maps
            // to "--". A byte with a hex letter throws.
            VunitCode = getUnitName(Int32.Parse(BitConverter.ToString(unitCode)));
            // Runs after unitCode is set, because getAcohol picks its digit scaling from that
            // byte.
            VAlcohol = getAcohol(Alcohol);
            // Both string calls read VAlcohol and VunitCode, so they must follow the two lines
            // above.
            vAlcoholString = getAcoholString();
            v1AlcoholString=getAcoholString(1);
            // Unlike the other values, the temperature is read as a binary 16-bit number in the
            // machine's byte order. On a little-endian machine, bytes 2C 01 give 300.
            VTemperature = System.BitConverter.ToUInt16(Temperature, 0);
            // Only the first mode byte is used. getModeName keeps its low four bits.
            VTestModle = getModeName(TestModle[0]);
      
            #endregion
           

            // Code page 437 maps each byte to exactly one character. The decoded strings therefore
            // have the same length as their byte arrays, and the Remove offsets below rely on
            // that.
            Encoding DOSLatinUS = Encoding.GetEncoding(437);

            VFeiled1Value = DOSLatinUS.GetString(Feiled1Value);

  
            // Field 1 decodes to 18 characters. Removing positions 13 and 14 leaves 16, the same
            // width as the other fields.
            VFeiled1Value = VFeiled1Value.Remove(13, 2);
    
            VFeiled2Value =DOSLatinUS.GetString(Feiled2Value);

            VFeiled3Value = DOSLatinUS.GetString(Feiled3Value);

            VFeiled4Value = DOSLatinUS.GetString(Feiled4Value);

            VFeiled5Value = DOSLatinUS.GetString(Feiled5Value);

            VFeiled6Value = DOSLatinUS.GetString(Feiled6Value);

            VFeiled7Value = DOSLatinUS.GetString(Feiled7Value);

            VFeiled8Value = DOSLatinUS.GetString(Feiled8Value);

            // Field 8 also decodes to 18 characters. Here positions 4 and 5 are removed, leaving
            // 16.
            VFeiled8Value = VFeiled8Value.Remove(4, 2);

            VFeiled9Value = DOSLatinUS.GetString(Feiled9Value);

            VFeiled10Value = DOSLatinUS.GetString(Feiled10Value);

            // Each group below swaps one code-page-437 character for another letter in all ten
            // fields. The source characters and the target letters never overlap, so the groups
            // can run in any order. Each swap keeps string length, so it does not matter whether
            // they run before or after the Remove calls.
            VFeiled1Value = VFeiled1Value.Replace('É', 'Ž');
            VFeiled2Value = VFeiled2Value.Replace('É', 'Ž');
            VFeiled3Value = VFeiled3Value.Replace('É', 'Ž');
            VFeiled4Value = VFeiled4Value.Replace('É', 'Ž');
            VFeiled5Value = VFeiled5Value.Replace('É', 'Ž');
            VFeiled6Value = VFeiled6Value.Replace('É', 'Ž');
            VFeiled7Value = VFeiled7Value.Replace('É', 'Ž');
            VFeiled8Value = VFeiled8Value.Replace('É', 'Ž');
            VFeiled9Value = VFeiled9Value.Replace('É', 'Ž');
            VFeiled10Value = VFeiled10Value.Replace('É', 'Ž');

            VFeiled1Value = VFeiled1Value.Replace('î', 'Ū');
            VFeiled2Value = VFeiled2Value.Replace('î', 'Ū');
            VFeiled3Value = VFeiled3Value.Replace('î', 'Ū');
            VFeiled4Value = VFeiled4Value.Replace('î', 'Ū');
            VFeiled5Value = VFeiled5Value.Replace('î', 'Ū');
            VFeiled6Value = VFeiled6Value.Replace('î', 'Ū');
            VFeiled7Value = VFeiled7Value.Replace('î', 'Ū');
            VFeiled8Value = VFeiled8Value.Replace('î', 'Ū');
            VFeiled9Value = VFeiled9Value.Replace('î', 'Ū');
            VFeiled10Value = VFeiled10Value.Replace('î', 'Ū');

            VFeiled1Value = VFeiled1Value.Replace('Ä', 'Ų');
            VFeiled2Value = VFeiled2Value.Replace('Ä', 'Ų');
            VFeiled3Value = VFeiled3Value.Replace('Ä', 'Ų');
            VFeiled4Value = VFeiled4Value.Replace('Ä', 'Ų');
            VFeiled5Value = VFeiled5Value.Replace('Ä', 'Ų');
            VFeiled6Value = VFeiled6Value.Replace('Ä', 'Ų');
            VFeiled7Value = VFeiled7Value.Replace('Ä', 'Ų');
            VFeiled8Value = VFeiled8Value.Replace('Ä', 'Ų');
            VFeiled9Value = VFeiled9Value.Replace('Ä', 'Ų');
            VFeiled10Value = VFeiled10Value.Replace('Ä', 'Ų');

            VFeiled1Value = VFeiled1Value.Replace('è', 'Š');
            VFeiled2Value = VFeiled2Value.Replace('è', 'Š');
            VFeiled3Value = VFeiled3Value.Replace('è', 'Š');
            VFeiled4Value = VFeiled4Value.Replace('è', 'Š');
            VFeiled5Value = VFeiled5Value.Replace('è', 'Š');
            VFeiled6Value = VFeiled6Value.Replace('è', 'Š');
            VFeiled7Value = VFeiled7Value.Replace('è', 'Š');
            VFeiled8Value = VFeiled8Value.Replace('è', 'Š');
            VFeiled9Value = VFeiled9Value.Replace('è', 'Š');
            VFeiled10Value = VFeiled10Value.Replace('è', 'Š');

            VFeiled1Value = VFeiled1Value.Replace('ê', 'Į');
            VFeiled2Value = VFeiled2Value.Replace('ê', 'Į');
            VFeiled3Value = VFeiled3Value.Replace('ê', 'Į');
            VFeiled4Value = VFeiled4Value.Replace('ê', 'Į');
            VFeiled5Value = VFeiled5Value.Replace('ê', 'Į');
            VFeiled6Value = VFeiled6Value.Replace('ê', 'Į');
            VFeiled7Value = VFeiled7Value.Replace('ê', 'Į');
            VFeiled8Value = VFeiled8Value.Replace('ê', 'Į');
            VFeiled9Value = VFeiled9Value.Replace('ê', 'Į');
            VFeiled10Value = VFeiled10Value.Replace('ê', 'Į');

            VFeiled1Value = VFeiled1Value.Replace('ä', 'Ė');
            VFeiled2Value = VFeiled2Value.Replace('ä', 'Ė');
            VFeiled3Value = VFeiled3Value.Replace('ä', 'Ė');
            VFeiled4Value = VFeiled4Value.Replace('ä', 'Ė');
            VFeiled5Value = VFeiled5Value.Replace('ä', 'Ė');
            VFeiled6Value = VFeiled6Value.Replace('ä', 'Ė');
            VFeiled7Value = VFeiled7Value.Replace('ä', 'Ė');
            VFeiled8Value = VFeiled8Value.Replace('ä', 'Ė');
            VFeiled9Value = VFeiled9Value.Replace('ä', 'Ė');
            VFeiled10Value = VFeiled10Value.Replace('ä', 'Ė');

            VFeiled1Value = VFeiled1Value.Replace('å', 'Ę');
            VFeiled2Value = VFeiled2Value.Replace('å', 'Ę');
            VFeiled3Value = VFeiled3Value.Replace('å', 'Ę');
            VFeiled4Value = VFeiled4Value.Replace('å', 'Ę');
            VFeiled5Value = VFeiled5Value.Replace('å', 'Ę');
            VFeiled6Value = VFeiled6Value.Replace('å', 'Ę');
            VFeiled7Value = VFeiled7Value.Replace('å', 'Ę');
            VFeiled8Value = VFeiled8Value.Replace('å', 'Ę');
            VFeiled9Value = VFeiled9Value.Replace('å', 'Ę');
            VFeiled10Value = VFeiled10Value.Replace('å', 'Ę');

            VFeiled1Value = VFeiled1Value.Replace('é', 'Č');
            VFeiled2Value = VFeiled2Value.Replace('é', 'Č');
            VFeiled3Value = VFeiled3Value.Replace('é', 'Č');
            VFeiled4Value = VFeiled4Value.Replace('é', 'Č');
            VFeiled5Value = VFeiled5Value.Replace('é', 'Č');
            VFeiled6Value = VFeiled6Value.Replace('é', 'Č');
            VFeiled7Value = VFeiled7Value.Replace('é', 'Č');
            VFeiled8Value = VFeiled8Value.Replace('é', 'Č');
            VFeiled9Value = VFeiled9Value.Replace('é', 'Č');
            VFeiled10Value = VFeiled10Value.Replace('é', 'Č');

            VFeiled1Value = VFeiled1Value.Replace('Ç', 'Ą');
            VFeiled2Value = VFeiled2Value.Replace('Ç', 'Ą');
            VFeiled3Value = VFeiled3Value.Replace('Ç', 'Ą');
            VFeiled4Value = VFeiled4Value.Replace('Ç', 'Ą');
            VFeiled5Value = VFeiled5Value.Replace('Ç', 'Ą');
            VFeiled6Value = VFeiled6Value.Replace('Ç', 'Ą');
            VFeiled7Value = VFeiled7Value.Replace('Ç', 'Ą');
            VFeiled8Value = VFeiled8Value.Replace('Ç', 'Ą');
            VFeiled9Value = VFeiled9Value.Replace('Ç', 'Ą');
            VFeiled10Value = VFeiled10Value.Replace('Ç', 'Ą');

            VFeiled1Value = VFeiled1Value.Replace('æ', 'ž');
            VFeiled2Value = VFeiled2Value.Replace('æ', 'ž');
            VFeiled3Value = VFeiled3Value.Replace('æ', 'ž');
            VFeiled4Value = VFeiled4Value.Replace('æ', 'ž');
            VFeiled5Value = VFeiled5Value.Replace('æ', 'ž');
            VFeiled6Value = VFeiled6Value.Replace('æ', 'ž');
            VFeiled7Value = VFeiled7Value.Replace('æ', 'ž');
            VFeiled8Value = VFeiled8Value.Replace('æ', 'ž');
            VFeiled9Value = VFeiled9Value.Replace('æ', 'ž');
            VFeiled10Value = VFeiled10Value.Replace('æ', 'ž');
                        
            VFeiled1Value = VFeiled1Value.Replace('ì', 'ū');
            VFeiled2Value = VFeiled2Value.Replace('ì', 'ū');
            VFeiled3Value = VFeiled3Value.Replace('ì', 'ū');
            VFeiled4Value = VFeiled4Value.Replace('ì', 'ū');
            VFeiled5Value = VFeiled5Value.Replace('ì', 'ū');
            VFeiled6Value = VFeiled6Value.Replace('ì', 'ū');
            VFeiled7Value = VFeiled7Value.Replace('ì', 'ū');
            VFeiled8Value = VFeiled8Value.Replace('ì', 'ū');
            VFeiled9Value = VFeiled9Value.Replace('ì', 'ū');
            VFeiled10Value = VFeiled10Value.Replace('ì', 'ū');

            VFeiled1Value = VFeiled1Value.Replace('Å', 'ų');
            VFeiled2Value = VFeiled2Value.Replace('Å', 'ų');
            VFeiled3Value = VFeiled3Value.Replace('Å', 'ų');
            VFeiled4Value = VFeiled4Value.Replace('Å', 'ų');
            VFeiled5Value = VFeiled5Value.Replace('Å', 'ų');
            VFeiled6Value = VFeiled6Value.Replace('Å', 'ų');
            VFeiled7Value = VFeiled7Value.Replace('Å', 'ų');
            VFeiled8Value = VFeiled8Value.Replace('Å', 'ų');
            VFeiled9Value = VFeiled9Value.Replace('Å', 'ų');
            VFeiled10Value = VFeiled10Value.Replace('Å', 'ų');

            VFeiled1Value = VFeiled1Value.Replace('ë', 'į');
            VFeiled2Value = VFeiled2Value.Replace('ë', 'į');
            VFeiled3Value = VFeiled3Value.Replace('ë', 'į');
            VFeiled4Value = VFeiled4Value.Replace('ë', 'į');
            VFeiled5Value = VFeiled5Value.Replace('ë', 'į');
            VFeiled6Value = VFeiled6Value.Replace('ë', 'į');
            VFeiled7Value = VFeiled7Value.Replace('ë', 'į');
            VFeiled8Value = VFeiled8Value.Replace('ë', 'į');
            VFeiled9Value = VFeiled9Value.Replace('ë', 'į');
            VFeiled10Value = VFeiled10Value.Replace('ë', 'į');

            VFeiled1Value = VFeiled1Value.Replace('ç', 'ę');
            VFeiled2Value = VFeiled2Value.Replace('ç', 'ę');
            VFeiled3Value = VFeiled3Value.Replace('ç', 'ę');
            VFeiled4Value = VFeiled4Value.Replace('ç', 'ę');
            VFeiled5Value = VFeiled5Value.Replace('ç', 'ę');
            VFeiled6Value = VFeiled6Value.Replace('ç', 'ę');
            VFeiled7Value = VFeiled7Value.Replace('ç', 'ę');
            VFeiled8Value = VFeiled8Value.Replace('ç', 'ę');
            VFeiled9Value = VFeiled9Value.Replace('ç', 'ę');
            VFeiled10Value = VFeiled10Value.Replace('ç', 'ę');

            VFeiled1Value = VFeiled1Value.Replace('â', 'č');
            VFeiled2Value = VFeiled2Value.Replace('â', 'č');
            VFeiled3Value = VFeiled3Value.Replace('â', 'č');
            VFeiled4Value = VFeiled4Value.Replace('â', 'č');
            VFeiled5Value = VFeiled5Value.Replace('â', 'č');
            VFeiled6Value = VFeiled6Value.Replace('â', 'č');
            VFeiled7Value = VFeiled7Value.Replace('â', 'č');
            VFeiled8Value = VFeiled8Value.Replace('â', 'č');
            VFeiled9Value = VFeiled9Value.Replace('â', 'č');
            VFeiled10Value = VFeiled10Value.Replace('â', 'č');

            VFeiled1Value = VFeiled1Value.Replace('ü', 'ą');
            VFeiled2Value = VFeiled2Value.Replace('ü', 'ą');
            VFeiled3Value = VFeiled3Value.Replace('ü', 'ą');
            VFeiled4Value = VFeiled4Value.Replace('ü', 'ą');
            VFeiled5Value = VFeiled5Value.Replace('ü', 'ą');
            VFeiled6Value = VFeiled6Value.Replace('ü', 'ą');
            VFeiled7Value = VFeiled7Value.Replace('ü', 'ą');
            VFeiled8Value = VFeiled8Value.Replace('ü', 'ą');
            VFeiled9Value = VFeiled9Value.Replace('ü', 'ą');
            VFeiled10Value = VFeiled10Value.Replace('ü', 'ą');

            VFeiled1Value = VFeiled1Value.Replace('ï', 'š');
            VFeiled2Value = VFeiled2Value.Replace('ï', 'š');
            VFeiled3Value = VFeiled3Value.Replace('ï', 'š');
            VFeiled4Value = VFeiled4Value.Replace('ï', 'š');
            VFeiled5Value = VFeiled5Value.Replace('ï', 'š');
            VFeiled6Value = VFeiled6Value.Replace('ï', 'š');
            VFeiled7Value = VFeiled7Value.Replace('ï', 'š');
            VFeiled8Value = VFeiled8Value.Replace('ï', 'š');
            VFeiled9Value = VFeiled9Value.Replace('ï', 'š');
            VFeiled10Value = VFeiled10Value.Replace('ï', 'š');

            VFeiled1Value = VFeiled1Value.Replace('à', 'ė');
            VFeiled2Value = VFeiled2Value.Replace('à', 'ė');
            VFeiled3Value = VFeiled3Value.Replace('à', 'ė');
            VFeiled4Value = VFeiled4Value.Replace('à', 'ė');
            VFeiled5Value = VFeiled5Value.Replace('à', 'ė');
            VFeiled6Value = VFeiled6Value.Replace('à', 'ė');
            VFeiled7Value = VFeiled7Value.Replace('à', 'ė');
            VFeiled8Value = VFeiled8Value.Replace('à', 'ė');
            VFeiled9Value = VFeiled9Value.Replace('à', 'ė');
            VFeiled10Value = VFeiled10Value.Replace('à', 'ė');

            // The inherited RemoveStringBehindZero runs on every field after all the character
            // swaps.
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

            // Saves the decoded record. This must stay the last step so that it sees every
            // converted value.
            this.InsertOrUpdateData(caliTime);
        }
      

        /// <summary>
        /// Decodes the header buffer into the record count, device ID, visibility flags,
        /// calibration date and ten title strings. It then writes the titles to the database with
        /// UpdateTitle.
        /// </summary>
        public override void initTitle(byte[] initalData)
        {
            // The array is kept by reference, as in initRecord.
            ItemData = initalData;

            // Bytes 2–3 are read big-endian through their hex text. For example, 01 2C gives
            // "01-2C", then "012C", then 300.
            String recordCountHex = BitConverter.ToString(getItemData(2, 3));
            recordCount = Convert.ToInt16(recordCountHex.Replace("-", ""), 16);
            DeviceID = getItemData(4, 7);
            // The four ID bytes become eight hex characters without dashes, for example
            // "0012AB34". This text is the devID key used by UpdateTitle.
            VDeviceID = BitConverter.ToString(DeviceID).Replace("-", "");
            // Ten flags, one per title. A value of exactly 1 shows the title and any other value
            // hides it; UpdateTitle and getAllHeaderLineText both read them.
            isTitleShow = getItemData(8, 17);

            // Three bytes become "20YY-MM-DD" through their hex text, and DateTime.Parse reads
            // that. If parsing fails, the catch keeps the previous VCalibrationTime.
            CalibrationTime = getItemData(18, 20);
            string testInformation = "20" + BitConverter.ToString(CalibrationTime);
            try
            {
                VCalibrationTime = DateTime.Parse(testInformation);
            }
            catch (Exception)
            { }

            // Each title takes 16 bytes. Bytes 37–65, 114–129 and 178–193 lie between titles and
            // are not read.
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

            System.Text.Encoding DOSLatinUS = System.Text.Encoding.GetEncoding(437);
            VFeiled1 = DOSLatinUS.GetString(Feiled1);

            VFeiled2 =  DOSLatinUS.GetString(Feiled2);

            VFeiled3 =  DOSLatinUS.GetString(Feiled3);

            VFeiled4 = DOSLatinUS.GetString(Feiled4);

            VFeiled5 = DOSLatinUS.GetString(Feiled5);

            VFeiled6 = DOSLatinUS.GetString(Feiled6);

            VFeiled7 = DOSLatinUS.GetString(Feiled7);

            VFeiled8 = DOSLatinUS.GetString(Feiled8);

            VFeiled9 =  DOSLatinUS.GetString(Feiled9);

            VFeiled10 = DOSLatinUS.GetString(Feiled10);

            // Title text gets only three of the character swaps used for record fields: ï, à and
            // ê.
            VFeiled1 = VFeiled1.Replace('ï', 'š');
            VFeiled2 = VFeiled2.Replace('ï', 'š');
            VFeiled3 = VFeiled3.Replace('ï', 'š');
            VFeiled4 = VFeiled4.Replace('ï', 'š');
            VFeiled5 = VFeiled5.Replace('ï', 'š');
            VFeiled6 = VFeiled6.Replace('ï', 'š');
            VFeiled7 = VFeiled7.Replace('ï', 'š');
            VFeiled8 = VFeiled8.Replace('ï', 'š');
            VFeiled9 = VFeiled9.Replace('ï', 'š');
            VFeiled10 = VFeiled10.Replace('ï', 'š');

            VFeiled1 = VFeiled1.Replace('à', 'ė');
            VFeiled2 = VFeiled2.Replace('à', 'ė');
            VFeiled3 = VFeiled3.Replace('à', 'ė');
            VFeiled4 = VFeiled4.Replace('à', 'ė');
            VFeiled5 = VFeiled5.Replace('à', 'ė');
            VFeiled6 = VFeiled6.Replace('à', 'ė');
            VFeiled7 = VFeiled7.Replace('à', 'ė');
            VFeiled8 = VFeiled8.Replace('à', 'ė');
            VFeiled9 = VFeiled9.Replace('à', 'ė');
            VFeiled10 = VFeiled10.Replace('à', 'ė');

            VFeiled1 = VFeiled1.Replace('ê', 'Į');
            VFeiled2 = VFeiled2.Replace('ê', 'Į');
            VFeiled3 = VFeiled3.Replace('ê', 'Į');
            VFeiled4 = VFeiled4.Replace('ê', 'Į');
            VFeiled5 = VFeiled5.Replace('ê', 'Į');
            VFeiled6 = VFeiled6.Replace('ê', 'Į');
            VFeiled7 = VFeiled7.Replace('ê', 'Į');
            VFeiled8 = VFeiled8.Replace('ê', 'Į');
            VFeiled9 = VFeiled9.Replace('ê', 'Į');
            VFeiled10 = VFeiled10.Replace('ê', 'Į');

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

            // Runs after all ten titles and the flags are decoded, because it builds its SQL from
            // them.
            UpdateTitle();
        }



        /// <summary>
        /// Saves the ten titles and the flag string to the titles table and returns true only when
        /// exactly one row is affected. If VFeiled10 is null, the row with id=1 is updated.
        /// Otherwise the row matching the device ID is updated, or inserted when no such row
        /// exists.
        /// </summary>
        public override bool UpdateTitle()
        {
            string hideIndex="";
            // Joins the flags with dashes, for example {1,0,1} gives "1-0-1". An empty flag array
            // leaves the string empty, and then LastIndexOf returns -1 and Remove throws.
            foreach (byte b in isTitleShow)
            {
                hideIndex += b + "-";
            }
            hideIndex = hideIndex.Remove(hideIndex.LastIndexOf("-"));

            // Each value is put inside single quotes in the SQL text after going through
            // ReplaceAccessSPCharactors. The same is done for the device-keyed update in sql2 and
            // the insert in sql4.
            string sql = @" update titles set title1='{0}',title2='{1}',title3='{2}',title4='{3}',title5='{4}',title6='{5}',title7='{6}',title8='{7}',title9='{8}',title10='{9}',hideIndex='{10}' where id=1";
            string sql1 = string.Format(sql, ReplaceAccessSPCharactors(VFeiled1), ReplaceAccessSPCharactors(VFeiled2), ReplaceAccessSPCharactors(VFeiled3), ReplaceAccessSPCharactors(VFeiled4), ReplaceAccessSPCharactors(VFeiled5), ReplaceAccessSPCharactors(VFeiled6), ReplaceAccessSPCharactors(VFeiled7), ReplaceAccessSPCharactors(VFeiled8), ReplaceAccessSPCharactors(VFeiled9), ReplaceAccessSPCharactors(VFeiled10), hideIndex);

            string sql2 = @" update titles set title1='{0}',title2='{1}',title3='{2}',title4='{3}',title5='{4}',title6='{5}',title7='{6}',title8='{7}',title9='{8}',title10='{9}',hideIndex='{10}' where devID='{11}'";
            string sql3 = string.Format(sql2, ReplaceAccessSPCharactors(VFeiled1), ReplaceAccessSPCharactors(VFeiled2), ReplaceAccessSPCharactors(VFeiled3), ReplaceAccessSPCharactors(VFeiled4), ReplaceAccessSPCharactors(VFeiled5), ReplaceAccessSPCharactors(VFeiled6), ReplaceAccessSPCharactors(VFeiled7), ReplaceAccessSPCharactors(VFeiled8), ReplaceAccessSPCharactors(VFeiled9), ReplaceAccessSPCharactors(VFeiled10), hideIndex,ReplaceAccessSPCharactors(VDeviceID));

            string sql4 = @" insert into titles (title1,title2,title3,title4,title5,title6,title7,title8,title9,title10,hideIndex,devID)values ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')";
            string sql5 = string.Format(sql4, ReplaceAccessSPCharactors(VFeiled1), ReplaceAccessSPCharactors(VFeiled2), ReplaceAccessSPCharactors(VFeiled3), ReplaceAccessSPCharactors(VFeiled4), ReplaceAccessSPCharactors(VFeiled5), ReplaceAccessSPCharactors(VFeiled6), ReplaceAccessSPCharactors(VFeiled7), ReplaceAccessSPCharactors(VFeiled8), ReplaceAccessSPCharactors(VFeiled9), ReplaceAccessSPCharactors(VFeiled10), hideIndex, ReplaceAccessSPCharactors(VDeviceID));

            // A null device ID is looked up as an empty string.
            string sql6 = string.Format(@"select * from titles where devID='{0}'", ReplaceAccessSPCharactors(VDeviceID ?? ""));
            // A null VFeiled10 selects the shared row with id=1 instead of the per-device row.
            if (VFeiled10 == null)
            {
                // ExecuteSql returns the number of affected rows. Zero rows, or more than one,
                // makes this method return false.
                int i = DbSQL.ExecuteSql(sql1);
                if (i == 1)
                    return true;
                return false;
            }

            // A null result from the lookup is treated as meaning this device has no titles row
            // yet.
            object objResult = DbSQL.GetSingle(sql6);


            if (objResult != null)
            {
                int j = DbSQL.ExecuteSql(sql3);
                if (j == 1)
                    return true;
                return false;
            }
            else
            {
                // Inserts a new row for this device ID.
                int k = DbSQL.ExecuteSql(sql5);
                if (k == 1)
                    return true;
                return false;
            }

            
        }
        /// <summary>
        /// Both indexes are inclusive, so (2, 3) copies two bytes into a new array. An end index
        /// past the buffer, or an end index two or more below the start, makes the copy or the
        /// allocation throw.
        /// </summary>
        public byte[] getItemData(int startIndex, int endIndex)
        {
            byte[] Result = new byte[endIndex - startIndex + 1];
            Array.Copy(ItemData, startIndex, Result, 0, Result.Length);
            return Result;
        }
        /// <summary>
        /// Same inclusive copy as getItemData, taken from RecordData.
        /// </summary>
        public byte[] getRecordData(int startIndex, int endIndex)
        {
            byte[] Result = new byte[endIndex - startIndex + 1];
            Array.Copy(RecordData, startIndex, Result, 0, Result.Length);
            return Result;
        }
        /// <summary>
        /// Builds 25 column headers from this instance's decoded titles. Slots 0–5 are fixed labels
        /// and slots 12–21 hold titles 1–10. Slots 6–11 and 22–24 are set to null, including the
        /// two GPS labels at 7 and 8.
        /// </summary>
        public override void  getAllHeaderLineText(ref string[] headerline)
        {

            #region 返回表头
            headerline = new string[]{"Serijos Nr.", "Įrašas Nr.", "Data/Laikas", "Kalibravimo data","Alkoholio kiekis", "Testo budas", "", "GPSlo", "GPSla", 
                                      "", "", "", "", "", "", "", "", "", "", "", "", "", "", "",""};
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

            // A title is nulled when its flag is not exactly 1. This loop reads isTitleShow[0..9],
            // so it needs initTitle, or another source of at least ten flags, first.
            for (int i = 0; i < 10; i++)
            {
                if (isTitleShow[i] != 1)
                    headerline[i + 12] = null;
            }
            #endregion
        }


        /// <summary>
        /// Loads column titles and stored records for one device between two times. Titles come
        /// from that device's titles row, or from the id=1 row when the device has none. Each
        /// matching record row becomes a new DataTypeMercuryLTU appended to Result.
        /// </summary>
        public override void getQueryData(string startTime, string endTime, string snNumber, ref List<MachineAlcoholeTest> Result, ref string[] titles)
        {

            // The #...# marks delimit Access date literals. Any '#' in the inputs is stripped so
            // they cannot end the literal early. The comparisons are strict, so records exactly at
            // startTime or endTime are left out. Rows come back ordered by ID.
            string str1 = string.Format(@"SELECT tb1.ID, * FROM tb1 WHERE (((tb1.[Device Number])='{0}') AND ((tb1.[Date Time])>#{1}# AND (tb1.[Date Time])<#{2}#)) ORDER BY tb1.ID  ", ReplaceAccessSPCharactors(snNumber ?? ""), (startTime ?? "").Replace("#", ""), (endTime ?? "").Replace("#", ""));
            string sqlTitle = string.Format(@" SELECT * FROM titles WHERE id=1  ");
            string sqlTitle2 = string.Format(@" SELECT * FROM titles WHERE devID='{0}'", ReplaceAccessSPCharactors(snNumber ?? ""));

            #region 返回表头
            titles = new string[]{"Serijos Nr.", "Įrašas Nr.", "Data/Laikas", "Kalibravimo data","Alkoholio kiekis", "Testo budas", "", "GPSlo", "GPSla", 
                                      "", "", "", "", "", "", "", "", "", "", "", "", "", "", "",""};
            // A non-null result means the device has its own titles row. In that case the second
            // query reads it again as a DataSet.
            object objtile = DbSQL.GetSingle(sqlTitle2);
            DataSet dsTitle;

            if (objtile == null)
            {
                dsTitle = DbSQL.Query(sqlTitle);
            }
            else
            {
                dsTitle = DbSQL.Query(sqlTitle2);

            }
            // Reads the first row only. If the chosen query returns no rows, Rows[0] throws.
            titles[12] = dsTitle.Tables[0].Rows[0]["title1"].ToString();
            titles[13] = dsTitle.Tables[0].Rows[0]["title2"].ToString();
            titles[14] = dsTitle.Tables[0].Rows[0]["title3"].ToString();
            titles[15] = dsTitle.Tables[0].Rows[0]["title4"].ToString();
            titles[16] = dsTitle.Tables[0].Rows[0]["title5"].ToString();
            titles[17] = dsTitle.Tables[0].Rows[0]["title6"].ToString();
            titles[18] = dsTitle.Tables[0].Rows[0]["title7"].ToString();
            titles[19] = dsTitle.Tables[0].Rows[0]["title8"].ToString();
            titles[20] = dsTitle.Tables[0].Rows[0]["title9"].ToString();
            titles[21] = dsTitle.Tables[0].Rows[0]["title10"].ToString();
            titles[6] = null;
            titles[7] = null;
            titles[8] = null;
            titles[9] = null;
            titles[10] = null;
            titles[11] = null;
            titles[22] = null;
            titles[23] = null;
            titles[24] = null;
      

            // Splits the stored flag text back into parts, for example "1-0-1" gives three parts.
            // Only the first parts.Length titles can be hidden. A flag string written by
            // UpdateTitle has ten parts, covering titles 1–10.
            string hideIndex = dsTitle.Tables[0].Rows[0]["hideIndex"].ToString();
            string[] isTitleShow = hideIndex.Split('-');

            for (int i = 0; i < isTitleShow.Length; i++)
            {
                if(!isTitleShow[i].Equals("1"))
                    titles[12 + i] = null;
            }

            #endregion

            // Each row must hold parseable values in fieldex1, Unit, BrAC, Test Mode, Date Time
            // and Calibrate Date. An empty or non-numeric cell makes the matching Parse call
            // throw.
            DataSet ds = DbSQL.Query(str1);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // These instances get only display fields from columns. Their byte buffers stay at
                // the constructor defaults.
                DataTypeMercuryLTU test = new DataTypeMercuryLTU();
               test.VDeviceID= ds.Tables[0].Rows[i]["Device Number"].ToString();
                test.VRecordIndex = int.Parse(ds.Tables[0].Rows[i]["fieldex1"].ToString());
                test.Vdatetime = DateTime.Parse(ds.Tables[0].Rows[i]["Date Time"].ToString());
                int intUnit = int.Parse(ds.Tables[0].Rows[i]["Unit"].ToString());
                // getUnitName is called on this instance. It reads no instance state, so the
                // result is the same as calling it on test.
                test.VunitCode = getUnitName(intUnit);
                double Dvalcohol = double.Parse(ds.Tables[0].Rows[i]["BrAC"].ToString());
                // Uses the three-argument overload because the unit comes from the Unit column,
                // not from the unitCode bytes. For example, Unit 1 with BrAC 0.123 gives
                // "0.123mg/L".
                test.vAlcoholString =test.getAcoholString(intUnit.ToString(),test.VunitCode,Dvalcohol);
                // The stored mode number goes through the same modulo-16 mapping as a raw mode
                // byte.
                test.VTestModle = getModeName(int.Parse(ds.Tables[0].Rows[i]["Test Mode"].ToString()));
                test.VCalibrationTime =DateTime.Parse(ds.Tables[0].Rows[i]["Calibrate Date"].ToString());
                test.VGPSLO=ds.Tables[0].Rows[i]["GPSLOD"].ToString();
                test.VGPSLA = ds.Tables[0].Rows[i]["GPSLAD"].ToString();
                test.VFeiled1Value= ds.Tables[0].Rows[i]["Field Name1"].ToString();
                test.VFeiled2Value = ds.Tables[0].Rows[i]["Field Name2"].ToString();
                test.VFeiled3Value = ds.Tables[0].Rows[i]["Field Name3"].ToString();
                test.VFeiled4Value = ds.Tables[0].Rows[i]["Field Name4"].ToString();
                test.VFeiled5Value = ds.Tables[0].Rows[i]["Field Name5"].ToString();
                test.VFeiled6Value = ds.Tables[0].Rows[i]["Field Name6"].ToString();
                test.VFeiled7Value = ds.Tables[0].Rows[i]["Field Name7"].ToString();
                test.VFeiled8Value = ds.Tables[0].Rows[i]["Field Name8"].ToString();
                test.VFeiled9Value = ds.Tables[0].Rows[i]["Field Name9"].ToString();
                test.VFeiled10Value = ds.Tables[0].Rows[i]["Field Name10"].ToString();


                Result.Add(test);

            }
        }

        /// <summary>
        /// Maps codes 0–8 to unit names. Any other code, including negatives, returns "--". Codes 0
        /// and 5 are shown with one decimal, 8 as a whole number, and the rest with three decimals.
        /// </summary>
        private string getUnitName(int ID)
        {

            string mg100mL = "mg/100mL";
            string mgL = "mg/L";
            string percent = "%";
            string g100mL = "g/100mL";
            string permille = "‰";
            string ug100mL = "ug/100mL";
            string mgml = "mg/mL";
            string gL = "g/L";
            string mcgL = "mcg/L";
          
            if (ID == 0)
                return mg100mL;
            else if (ID == 1)
                return mgL;
            else if (ID == 2)
                return percent;
            else if (ID == 3)
                return g100mL;
            else if (ID == 4)
                return permille;
            else if (ID == 5)
                return ug100mL;
            else if (ID == 6)
                return mgml;
            else if (ID == 7)
                return gL;
            else if (ID == 8)
                return mcgL;
            else
                return "--";
        }

        /// <summary>
        /// Keeps the low four bits of the code. Values 0 and 1 give "Automatinis", 2 gives
        /// "Atmestas", 4 gives "Pasyvus" and 8 gives "Nutraukimas". For example, 0x12 (18) becomes
        /// 2 and returns "Atmestas", while 3 or 12 return "--".
        /// </summary>
        private string getModeName(int ID)
        {
            string A = "Automatinis";
            string P = "Atmestas";
            string V = "Pasyvus";
            string B = "Nutraukimas";


            // In C#, a negative ID stays negative after %, so it falls through to "--".
            ID = ID % 16;
            if (ID == 0)
                return A;
            else if (ID == 1)
                return A;
            else if (ID == 2)
                return P;
            else if (ID == 4)
                return V;
            else if (ID == 8)
                return B;
            else
                return "--";
        }
       
        /// <summary>
        /// Turns the two alcohol bytes into four decimal digits and scales them according to the
        /// unit byte. unitCode must already be set.
        /// </summary>
        private double getAcohol(Byte[] Alcohol)
        {
            double alcohol = 0;
            // Two bytes give text such as "01-23". Removing the dash gives "0123", whose four
            // characters become str[0..3].
            string s = BitConverter.ToString(Alcohol).Remove(2, 1);
            string[] str = new string[] { s.Substring(0, 1), s.Substring(1, 1), s.Substring(2, 1), s.Substring(3, 1) };

            // This parse runs outside the try. A unit byte holding a hex letter throws out of
            // getAcohol instead of returning -1.
            int unit = int.Parse(BitConverter.ToString(unitCode));
            try
            {
                switch (unit)
                {
                    // Units 0 and 5 read the digits as three whole digits and one tenth. For
                    // example, "0123" gives 10 + 2 + 0.3 = 12.3.
                    case 0:
                        alcohol = (int.Parse(str[0]) * 100 + int.Parse(str[1]) * 10 + int.Parse(str[2])) + (int.Parse(str[3]) * 0.1);
                        break;
                    case 5:
                        alcohol = (int.Parse(str[0]) * 100 + int.Parse(str[1]) * 10 + int.Parse(str[2])) + (int.Parse(str[3]) * 0.1);
                        break;
                    // Unit 8 reads a whole number. With a leading 0, "0123" gives 123; otherwise
                    // all four digits are used, so "1234" gives 1234.
                    case 8:
                        if (str[0] == "0")
                            alcohol = (int.Parse(str[1]) * 100 + int.Parse(str[2]) * 10 + int.Parse(str[3]));
                        else
                            alcohol = (int.Parse(str[0]) * 1000 + int.Parse(str[1]) * 100 + int.Parse(str[2]) * 10 + int.Parse(str[3]));
                        break;
                    // All other units read one whole digit and three decimals. For example, "0123"
                    // gives 0 + 0.1 + 0.02 + 0.003 = 0.123.
                    default:
                        alcohol = (int.Parse(str[0])) + (int.Parse(str[1]) * 0.1) + (int.Parse(str[2]) * 0.01) + (int.Parse(str[3]) * 0.001);
                        break;
                }
            }
            catch (Exception)
            {
                // A nibble from A to F in the alcohol bytes makes int.Parse throw, and the value
                // becomes -1.
                alcohol =-1;
            }
            return alcohol;
        }

        /// <summary>
        /// Formats VAlcohol with a per-unit pattern and appends VunitCode. For example, 12.3 with
        /// unit 0 gives "012.3mg/100mL", and 0.123 with unit 1 gives "0.123mg/L". The value -1
        /// would give "-001.0" or "-1.000".
        /// </summary>
        private string getAcoholString()
        {
            int unit = int.Parse(BitConverter.ToString(unitCode));
           
            switch (unit)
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
        /// Uses the same per-unit patterns as the parameterless overload, reading the same
        /// VAlcohol, VunitCode and unitCode.
        /// </summary>
        private string getAcoholString(int sql)
        {
            int unit = int.Parse(BitConverter.ToString(unitCode));

            switch (unit)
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
        /// The parameters hide the fields of the same names, so the output depends only on the
        /// arguments. unitCode here is decimal text such as "8", and int.Parse throws on empty
        /// text.
        /// </summary>
        private string getAcoholString(string unitCode,string VunitCode,double Dvalcohol)
        {
            int unit = int.Parse(unitCode);

            switch (unit)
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
