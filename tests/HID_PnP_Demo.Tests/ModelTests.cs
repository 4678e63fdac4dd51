/*
 * Exercises each machine model through the shared MachineAlcoholeTest base. A model is created by
 * reflection from its type name and given a synthetic title image, then a record image, and its
 * stored row is read back with getQueryData over a fixed date window. The record instance takes
 * the title instance's device ID, so the query can find the row by the hex serial built from the
 * ID bytes. Further tests cover title text past byte 511 in the Estonia model, how unit code eight
 * is shown per model, storing one record twice, and a record number just past Int16.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Xunit;

namespace HID_PnP_Demo.Tests
{
    public class ModelTests
    {
        private static MachineAlcoholeTest Create(string model)
        {
            // GetType with throwOnError true makes a misspelled model name fail with an exception
            // instead of a null cast.
            return (MachineAlcoholeTest)Activator.CreateInstance(typeof(MachineAlcoholeTest).Assembly.GetType("HID_PnP_Demo." + model, true));
        }

        private static List<MachineAlcoholeTest> Query(MachineAlcoholeTest machine, string sn, ref string[] titles)
        {
            List<MachineAlcoholeTest> result = new List<MachineAlcoholeTest>();
            // The window spans the 2024-03-15 10:20:30 timestamp that every stored record is
            // expected to carry.
            machine.getQueryData("2024-03-15", "2024-03-16", sn, ref result, ref titles);
            return result;
        }

        [Theory]
        [InlineData("DataTypeMercury", 1, 4, 8, 18, 21, 48, "Refuse", "0.250mg/L", "Plate")]
        [InlineData("DataTypeMercuryLTU", 2, 4, 8, 18, 21, 48, "Atmestas", "0.250mg/L", "Plate")]
        [InlineData("DataTypeMercury_Estonia", 3, 4, 8, 18, 21, 48, "Keeldutud", "0.250mg/L", "Plate")]
        [InlineData("DataTypeMercury_Indian_141", 4, 4, 8, 18, 21, 48, "Refuse", "0.250mg/L", "Plate")]
        [InlineData("DateTypeMercuryHungary", 5, 4, 8, 18, 21, 48, "Megtadadva", "0.250mg/L", "Plate")]
        [InlineData("DataTypeMercurySPA108B", 6, 4, 8, 18, 21, 48, "Refuse", "0.250mg/L", "Plate")]
        [InlineData("DataTypeJupiterPOL113", 7, 3, 7, 17, 20, 48, "Refuse", "0.250mg/L", "Plate")]
        [InlineData("DataTypeJupiterSPA113", 8, 3, 7, 17, 20, 48, "Refuse", "0.250mg/L", "Plate")]
        [InlineData("DataTypeMarkv", 9, 4, 8, 18, 21, 19, "Refuse", "0.25mg/L", null)]
        public void ModelDecodesStoresAndQueriesItsRecord(string model, byte idByte, int idLength, int flagsAt, int caliAt, int title1At,
            int recordCaliAt, string mode, string alcohol, string title1)
        {
            // Resize truncates for three-byte models, e.g. idByte 7 gives {07,34,56} and serial
            // "073456", while idByte 1 at length four gives "01345678"; each case's first byte
            // differs, so each serial and the single row it should match are its own.
            byte[] id = new byte[] { idByte, 0x34, 0x56, 0x78 };
            Array.Resize(ref id, idLength);
            string sn = BitConverter.ToString(id).Replace("-", "");
            MachineAlcoholeTest machine = Create(model);
            // The two Jupiter cases have a three-byte ID, and each of their title offsets sits one
            // byte lower than in the Mercury layouts.
            machine.initTitle(Images.Title(3, id, flagsAt, caliAt, title1At));
            Assert.Equal(3, machine.recordCount);
            Assert.Equal(sn, machine.VDeviceID);
            Assert.Equal(new DateTime(2024, 1, 10), machine.VCalibrationTime);

            // The clone carries the title's device ID, which the later query matches by serial.
            MachineAlcoholeTest record = (MachineAlcoholeTest)machine.Clone();
            record.VDeviceID = machine.VDeviceID;
            record.initRecord(Images.Record(5, recordCaliAt), "2024-01-10");
            Assert.Equal(mode, record.VTestModle);
            Assert.Equal(25, record.VTemperature);

            string[] titles = null;
            // A fresh instance queries, so the row comes from storage rather than from the
            // decoding instance.
            List<MachineAlcoholeTest> found = Query(Create(model), sn, ref titles);
            MachineAlcoholeTest stored = Assert.Single(found);
            Assert.Equal(sn, stored.VDeviceID);
            Assert.Equal(5, stored.VRecordIndex);
            Assert.Equal(new DateTime(2024, 3, 15, 10, 20, 30), stored.Vdatetime);
            Assert.Equal(new DateTime(2024, 1, 10), stored.VCalibrationTime);
            Assert.Equal(alcohol, stored.vAlcoholString);
            Assert.Equal(mode, stored.VTestModle);
            Assert.Equal("AB123CD", stored.VFeiled1Value);
            Assert.Equal("Main St", stored.VFeiled2Value);
            // Slot 12 holds the first title label, which the Markv model leaves null.
            Assert.Equal(title1, titles[12]);
            Assert.Null(titles[14]);
        }

        [Fact]
        public void EstoniaReadsTheTenthTitleFromPastByte511()
        {
            byte[] title = Images.Title(1, new byte[] { 0x30, 0x00, 0x00, 0x01 }, 8, 18, 21);
            title[17] = 1;
            // Offset 580 lies past byte 511; the model must surface this text as header slot 21.
            Encoding.ASCII.GetBytes("Region").CopyTo(title, 580);
            MachineAlcoholeTest machine = Create("DataTypeMercury_Estonia");
            machine.initTitle(title);

            string[] headerline = null;
            machine.getAllHeaderLineText(ref headerline);
            Assert.Equal("Region", headerline[21]);
        }

        [Theory]
        [InlineData("DataTypeMercurySPA108B", "0.250g/210L")]
        [InlineData("DataTypeJupiterSPA113", "0.250g/210L")]
        [InlineData("DataTypeMercury_Estonia", "0.250‰")]
        public void UnitCodeEightIsNotShownAsGramsPerLitre(string model, string alcohol)
        {
            byte[] bytes = Images.Record(8, 48);
            // Byte 11 is the unit code; the SPA models render it as g/210L and Estonia as per
            // mille.
            bytes[11] = 0x08;
            MachineAlcoholeTest record = Create(model);
            record.VDeviceID = "80000008";
            record.initRecord(bytes, "2024-01-10");
            Assert.Equal(alcohol, record.vAlcoholString);
        }

        [Fact]
        public void StoringARecordAgainUpdatesItsRow()
        {
            MachineAlcoholeTest machine = Create("DataTypeMercury");
            machine.initTitle(Images.Title(1, new byte[] { 0x20, 0x00, 0x00, 0x01 }, 8, 18, 21));
            byte[] bytes = Images.Record(1, 48);
            MachineAlcoholeTest record = Create("DataTypeMercury");
            record.VDeviceID = machine.VDeviceID;
            record.initRecord(bytes, "2024-01-10");
            // Byte 12 raises the reading from 0.250 to 0.750 mg/L; the single result with the new
            // value shows the second store replaced the row.
            bytes[12] = 0x07;
            record.initRecord(bytes, "2024-01-10");

            string[] titles = null;
            Assert.Equal("0.750mg/L", Assert.Single(Query(machine, "20000001", ref titles)).vAlcoholString);
        }

        [Fact]
        public void RecordNumberPastInt16IsStoredAsMinusOne()
        {
            MachineAlcoholeTest machine = Create("DataTypeMercury");
            machine.initTitle(Images.Title(1, new byte[] { 0x20, 0x00, 0x00, 0x02 }, 8, 18, 21));
            MachineAlcoholeTest record = Create("DataTypeMercury");
            record.VDeviceID = machine.VDeviceID;
            // 0x8000 is 32768, one past Int16.MaxValue, and the test expects -1 as the stored
            // index.
            record.initRecord(Images.Record(0x8000, 48), "2024-01-10");

            string[] titles = null;
            Assert.Equal(-1, Assert.Single(Query(machine, "20000002", ref titles)).VRecordIndex);
        }
    }
}
