/*
 * Checks smaller helpers: the Jupiter command frame layout, #-delimited date literals beside a
 * quoted hash in SQL text, BCD encoding, and where the error log is written.
 */
using System;
using System.IO;
using HID_PnP_Demo.Entity;
using Xunit;

namespace HID_PnP_Demo.Tests
{
    public class PartsTests
    {
        [Fact]
        public void CommandFrames()
        {
            CommandJupiterWrite command = new CommandJupiterWrite();
            // Copied so the assertion sees this frame even if the command object reuses its
            // buffer; the frame has 65 bytes, starts 0x00, type 0x01, then 5 and the two-digit
            // year.
            byte[] title = (byte[])command.GetCommandWrite(CommandJupiterWrite.CommandTypeReadTitle, 5, 0, 0, 0).Clone();
            Assert.Equal(new byte[] { 0x00, 0x01, 0x05, (byte)(DateTime.Now.Year - 2000) }, new ArraySegment<byte>(title, 0, 4));
            Assert.Equal(65, title.Length);

            byte[] record = command.GetCommandWrite(CommandJupiterWrite.CommandTypeReadRecord, 3, 0, 0, 300);
            // 300 is 0x012C, written high byte first after type 0x02 and the value 3.
            Assert.Equal(new byte[] { 0x02, 0x03, 0x01, 0x2C }, new ArraySegment<byte>(record, 1, 4));

            byte[] setId = command.GetCommandWrite(CommandJupiterWrite.CommandTypeSetID, 0xAB, 0xCD, 0xEF, 0);
            Assert.Equal(new byte[] { 0x03, 0xAB, 0xCD, 0xEF }, new ArraySegment<byte>(setId, 1, 4));

            Assert.Equal(0x04, command.GetCommandWrite(CommandJupiterWrite.CommandTypeClearRecord, 0, 0, 0, 0)[1]);
        }

        [Fact]
        public void DateLiteralsBesideQuotedHash()
        {
            DbSQL.ExecuteSql("insert into tb1 ([Device Number],[Date Time]) values ('T#1','2024-05-01 10:00:00')");
            // The '#' inside 'T#1' must not be taken for a date delimiter.
            object found = DbSQL.GetSingle("select [Device Number] from tb1 where [Device Number]='T#1' and [Date Time]>#2024-05-01# and [Date Time]<#2024-05-02#");
            Assert.Equal("T#1", found);
            // A 10:00 time on May 1 is not after May 2, so no row matches.
            Assert.Null(DbSQL.GetSingle("select ID from tb1 where [Device Number]='T#1' and [Date Time]>#2024-05-02#"));
        }

        [Fact]
        public void ToBCD()
        {
            // Each decimal digit takes a nibble, tens in the high one.
            Assert.Equal(0x45, BCDconvert.ToBCD(45));
            Assert.Equal(0x09, BCDconvert.ToBCD(9));
        }

        [Fact]
        public void ErrorLogLandsInNewExcelFolderNamedForToday()
        {
            string oldDirectory = Environment.CurrentDirectory;
            string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(directory);
            // A fresh temp directory means the excel folder cannot exist beforehand; the finally
            // block restores the directory for other tests.
            Environment.CurrentDirectory = directory;
            try
            {
                Program.toErrorLog("start-up failed");
            }
            finally
            {
                Environment.CurrentDirectory = oldDirectory;
            }
            string log = Path.Combine(directory, "excel", "Er" + DateTime.Now.ToString("yyyyMMdd") + "AppEr");
            Assert.Contains("start-up failed", File.ReadAllText(log));
        }
    }
}
