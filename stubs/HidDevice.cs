// Stand-in for the USB HID breathalyzer and the Windows HID access that reaches it, neither of
// which can be had here. Its memory is the file named by the environment variable DEVICE_IMAGE:
// a 1024-byte title block, then one 256-byte record after another; the record count is title
// bytes 2-3, big-endian. It answers the commands that CommandJupiterWrite builds. Changes live in
// memory for the run; the file is not written.
using System;
using System.IO;

namespace HID_PnP_Demo.Common
{
    public class HidDevice
    {
        private const int TitleSize = 1024;
        private const int RecordSize = 256;
        private const int PartSize = 64;

        private byte[] memory;
        private byte[] answer = new byte[65];

        //Connects to the device; false when there is none
        public bool Open()
        {
            string image = Environment.GetEnvironmentVariable("DEVICE_IMAGE");
            if (string.IsNullOrEmpty(image) || !File.Exists(image))
            {
                return false;
            }
            memory = File.ReadAllBytes(image);
            return true;
        }

        //Sends one 65-byte report: byte 0 is the report id, the command from byte 1
        public bool Write(byte[] report)
        {
            if (memory == null)
            {
                return false;
            }
            answer = new byte[65];
            switch (report[1])
            {
                case 0x01:      //ReadTitle, part in byte 2
                    CopyPart(report[2] * PartSize);
                    break;
                case 0x02:      //ReadRecord, part in byte 2, record number (from 1) in bytes 3-4
                    int record = (report[3] << 8) | report[4];
                    if (record >= 1 && record <= RecordCount())
                    {
                        CopyPart(TitleSize + (record - 1) * RecordSize + report[2] * PartSize);
                    }
                    break;
                case 0x03:      //SetID
                    Array.Copy(report, 2, memory, 4, 3);
                    break;
                case 0x04:      //ClearRecord
                    memory[2] = 0;
                    memory[3] = 0;
                    Array.Resize(ref memory, TitleSize);
                    break;
            }
            return true;
        }

        //Reads one 65-byte report: byte 0 is the report id 0, the data in bytes 1..64
        public byte[] Read()
        {
            return answer;
        }

        private int RecordCount()
        {
            return (memory[2] << 8) | memory[3];
        }

        private void CopyPart(int offset)
        {
            Array.Copy(memory, offset, answer, 1, Math.Max(0, Math.Min(PartSize, memory.Length - offset)));
        }
    }
}
