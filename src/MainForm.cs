/*
 * Builds the main window and drives the device and the store from its buttons. The constructor
 * picks the record decoder and the language by type name from the settings, then lays out the
 * controls with those texts. Upload reads the title block and then one record block per chosen
 * number, decoding each into a clone of the title's decoder. Query asks the decoder for stored
 * records, and both paths end in FillGrid, which maps decoder slots to columns. Print saves
 * whatever the grid shows, while Set ID and Clear each send one command. The device opens on first
 * need.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using HID_PnP_Demo.Common;
using HID_PnP_Demo.Entity;

namespace HID_PnP_Demo
{
    /// <summary>
    /// The main window: uploads the title and records from the device, queries the stored records,
    /// prints the grid to a CSV file, sets the device ID and clears the device's records.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// 16 parts of 64 bytes make the 1024-byte title block; RecordParts gives 256-byte records.
        /// </summary>
        private const int TitleParts = 16;
        private const int RecordParts = 4;

        private readonly MachineAlcoholeTest machine;
        private readonly LanguageMain language;
        private readonly HidDevice device = new HidDevice();
        private readonly CommandJupiterWrite command = new CommandJupiterWrite();
        /// <summary>
        /// Becomes true on the first successful open and is never set back, so a failed open is
        /// retried on the next button press.
        /// </summary>
        private bool connected;

        private Label lblMessage;
        private TextBox txtSN, txtTotal, txtCalibration;
        private NumericUpDown numRecordNo, numUploadCount;
        private DateTimePicker dtpStart, dtpEnd;
        private Button btnUpload, btnPrint, btnQuery, btnSetID, btnClear;
        private DataGridView dgvRecords;

        public MainForm()
        {
            // Type.GetType with true throws when the named type is missing, and the cast throws
            // when the type is not a MachineAlcoholeTest. With no DeviceType setting, the name
            // used is HID_PnP_Demo.DataTypeMercury.
            machine = (MachineAlcoholeTest)Activator.CreateInstance(Type.GetType("HID_PnP_Demo." + Setting("DeviceType", "DataTypeMercury"), true));
            language = (LanguageMain)Activator.CreateInstance(Type.GetType("HID_PnP_Demo.Entity." + Setting("Language", "LanguageMain"), true));
            InitializeComponent();
        }

        private static string Setting(string key, string defaultValue)
        {
            return ConfigurationManager.AppSettings[key] ?? defaultValue;
        }

        private void InitializeComponent()
        {
            Text = language.Text_Main_HeaderText;
            ClientSize = new Size(960, 560);

            AddLabel(language.Text_Main_SN, 12, 12);
            txtSN = AddTextBox("txtSN", 180, 9, false);
            AddLabel(language.Text_Main_RecordNo, 12, 40);
            numRecordNo = AddNumber("numRecordNo", 180, 37, 1);
            AddLabel(language.Text_Main_NoOfRecordUpload, 12, 68);
            numUploadCount = AddNumber("numUploadCount", 180, 65, 32767);
            AddLabel(language.Text_Main_TotalNoOfRecords, 330, 12);
            txtTotal = AddTextBox("txtTotal", 500, 9, true);
            AddLabel(language.Text_Main_LastCalibrationDate, 330, 40);
            txtCalibration = AddTextBox("txtCalibration", 500, 37, true);

            dtpStart = new DateTimePicker { Name = "dtpStart", Format = DateTimePickerFormat.Short, Location = new Point(330, 65), Width = 120 };
            dtpEnd = new DateTimePicker { Name = "dtpEnd", Format = DateTimePickerFormat.Short, Location = new Point(500, 65), Width = 120 };
            Controls.Add(dtpStart);
            Controls.Add(dtpEnd);

            btnUpload = AddButton("btnUpload", language.Text_Main_Uplode, 660, 8, btnUpload_Click);
            btnQuery = AddButton("btnQuery", language.Text_Main_Query, 660, 36, btnQuery_Click);
            btnPrint = AddButton("btnPrint", language.Text_Main_GetAll, 660, 64, btnPrint_Click);
            btnSetID = AddButton("btnSetID", "Set ID", 800, 8, btnSetID_Click);
            btnClear = AddButton("btnClear", "Clear records", 800, 36, btnClear_Click);

            dgvRecords = new DataGridView
            {
                Name = "dgvRecords",
                Location = new Point(12, 100),
                Size = new Size(936, 420),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                AllowUserToAddRows = false,
                ReadOnly = true
            };
            Controls.Add(dgvRecords);

            lblMessage = AddLabel("", 12, 530);
            lblMessage.Name = "lblMessage";
            lblMessage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        }

        private Label AddLabel(string text, int x, int y)
        {
            Label label = new Label { Text = text, Location = new Point(x, y + 3), AutoSize = true };
            Controls.Add(label);
            return label;
        }

        private TextBox AddTextBox(string name, int x, int y, bool readOnly)
        {
            TextBox box = new TextBox { Name = name, Location = new Point(x, y), Width = 120, ReadOnly = readOnly };
            Controls.Add(box);
            return box;
        }

        private NumericUpDown AddNumber(string name, int x, int y, int value)
        {
            // Maximum is set before Value because the default range ends at 100, and NumericUpDown
            // throws for a Value outside its range. numUploadCount starts at the top, 32767, so by
            // default every record from the start number on is read.
            NumericUpDown number = new NumericUpDown { Name = name, Location = new Point(x, y), Width = 120, Minimum = 1, Maximum = 32767, Value = value };
            Controls.Add(number);
            return number;
        }

        private Button AddButton(string name, string text, int x, int y, EventHandler click)
        {
            Button button = new Button { Name = name, Text = text, Location = new Point(x, y), Width = 130 };
            button.Click += click;
            Controls.Add(button);
            return button;
        }

        private void ShowMessage(string text)
        {
            lblMessage.Text = text;
        }

        private bool Connected()
        {
            if (!connected)
            {
                connected = device.Open();
            }
            if (!connected)
            {
                ShowMessage("No device connected.");
            }
            return connected;
        }

        //Reads a block part by part; each answer holds 64 data bytes after the report id
        private byte[] ReadBlock(string commandType, int parts, int recordIndex)
        {
            byte[] block = new byte[parts * 64];
            for (int part = 0; part < parts; part++)
            {
                // The part number is cast to a byte, and the record number goes in the last
                // argument; the title is read with 0 there.
                device.Write(command.GetCommandWrite(commandType, (byte)part, 0, 0, recordIndex));
                // Byte 0 of each answer, the report id, is skipped. Example: part 3 of a record
                // lands at block bytes 192 to 255.
                Array.Copy(device.Read(), 1, block, part * 64, 64);
            }
            return block;
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            if (!Connected())
            {
                return;
            }
            // The title is read first because it supplies recordCount, the ID and the calibration
            // date that the record loop needs.
            machine.initTitle(ReadBlock(CommandJupiterWrite.CommandTypeReadTitle, TitleParts, 0));
            txtSN.Text = machine.VDeviceID;
            txtTotal.Text = machine.recordCount.ToString();
            txtCalibration.Text = machine.VCalibrationTime.ToString("yyyy-MM-dd");

            List<MachineAlcoholeTest> records = new List<MachineAlcoholeTest>();
            int first = (int)numRecordNo.Value;
            // Example: with 3 records on the device, start 2 and count 5 give last = min(3, 6) =
            // 3, so records 2 and 3 are read. When the start is past recordCount, as after a
            // clear, the loop runs zero times.
            int last = Math.Min(machine.recordCount, first + (int)numUploadCount.Value - 1);
            for (int index = first; index <= last; index++)
            {
                // A clone per record keeps each row's values apart. The ID is copied from the
                // title before initRecord runs, and the title's calibration date is passed as
                // yyyy-MM-dd text.
                MachineAlcoholeTest record = (MachineAlcoholeTest)machine.Clone();
                record.VDeviceID = machine.VDeviceID;
                record.initRecord(ReadBlock(CommandJupiterWrite.CommandTypeReadRecord, RecordParts, index), machine.VCalibrationTime.ToString("yyyy-MM-dd"));
                records.Add(record);
            }
            string[] titles = null;
            machine.getAllHeaderLineText(ref titles);
            FillGrid(titles, records);
            ShowMessage(records.Count + " records uploaded.");
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            List<MachineAlcoholeTest> records = new List<MachineAlcoholeTest>();
            string[] titles = null;
            // The end bound is the day after the chosen end date: 15 March to 15 March passes
            // 2024-03-15 and 2024-03-16. The current text of txtSN is passed as the SN.
            machine.getQueryData(dtpStart.Value.ToString("yyyy-MM-dd"), dtpEnd.Value.AddDays(1).ToString("yyyy-MM-dd"), txtSN.Text, ref records, ref titles);
            FillGrid(titles, records);
            ShowMessage(records.Count + " records found.");
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            StringBuilder csv = new StringBuilder();
            List<string> cells = new List<string>();
            // The header row comes first, then one line per grid row with cells in column order,
            // so the file mirrors the grid.
            foreach (DataGridViewColumn column in dgvRecords.Columns)
            {
                cells.Add(CsvCell(column.HeaderText));
            }
            csv.AppendLine(string.Join(",", cells));
            foreach (DataGridViewRow row in dgvRecords.Rows)
            {
                cells.Clear();
                foreach (DataGridViewCell cell in row.Cells)
                {
                    // Convert.ToString turns a null cell into an empty string, so CsvCell never
                    // gets null from a cell.
                    cells.Add(CsvCell(Convert.ToString(cell.Value)));
                }
                csv.AppendLine(string.Join(",", cells));
            }
            string folder = Path.Combine(Environment.CurrentDirectory, "excel");
            Directory.CreateDirectory(folder);
            // The folder is under the current directory, not the program folder. A
            // second-precision time in the name keeps earlier prints, but two prints within one
            // second write the same file.
            string file = Path.Combine(folder, "Records" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv");
            File.WriteAllText(file, csv.ToString(), Encoding.UTF8);
            ShowMessage("Saved to " + file);
        }

        private static string CsvCell(string text)
        {
            // Only cells holding a comma, a quote or a line break are wrapped. Example: Main St, 5
            // becomes "Main St, 5", and say "x" becomes "say ""x""".
            return text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"";
        }

        private void btnSetID_Click(object sender, EventArgs e)
        {
            string id = txtSN.Text.Trim();
            // Checked before connecting, so a bad ID sends nothing and needs no device.
            if (!Regex.IsMatch(id, "^[0-9A-Fa-f]{6}$"))
            {
                ShowMessage("The ID must be six hex digits.");
                return;
            }
            if (!Connected())
            {
                return;
            }
            // Example: abcdef becomes 0xAB, 0xCD, 0xEF, sent in the three byte arguments with
            // record number 0.
            byte[] idBytes = { Convert.ToByte(id.Substring(0, 2), 16), Convert.ToByte(id.Substring(2, 2), 16), Convert.ToByte(id.Substring(4, 2), 16) };
            device.Write(command.GetCommandWrite(CommandJupiterWrite.CommandTypeSetID, idBytes[0], idBytes[1], idBytes[2], 0));
            ShowMessage("ID set to " + id.ToUpper() + ".");
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            if (!Connected())
            {
                return;
            }
            device.Write(command.GetCommandWrite(CommandJupiterWrite.CommandTypeClearRecord, 0, 0, 0, 0));
            ShowMessage("Records cleared.");
        }

        //One column for each title that is not null; slots 0-5 take the language's title where it has one
        private void FillGrid(string[] titles, List<MachineAlcoholeTest> records)
        {
            string[] languageTitles = { language.Text_Title_DeviceSN, language.Text_Title_RecordNo, language.Text_Title_DateTime,
                language.Text_Title_CalibrationDate, language.Text_Title_AlcoholContent, language.Text_Title_TestMode };
            List<int> slots = new List<int>();
            dgvRecords.Rows.Clear();
            dgvRecords.Columns.Clear();
            // Example: titles that are non-null at slots 0 to 5 and 12 make seven columns, and the
            // seventh column shows slot 12, the first field value.
            for (int slot = 0; slot < titles.Length; slot++)
            {
                if (titles[slot] != null)
                {
                    slots.Add(slot);
                    dgvRecords.Columns.Add("slot" + slot, slot < languageTitles.Length && languageTitles[slot] != null ? languageTitles[slot] : titles[slot]);
                }
            }
            foreach (MachineAlcoholeTest record in records)
            {
                // slots keeps the kept slot numbers in column order, so each row's values line up
                // with the headers.
                dgvRecords.Rows.Add(slots.ConvertAll(slot => (object)SlotValue(record, slot)).ToArray());
            }
        }

        private static string SlotValue(MachineAlcoholeTest record, int slot)
        {
            string[] fields = { record.VFeiled1Value, record.VFeiled2Value, record.VFeiled3Value, record.VFeiled4Value, record.VFeiled5Value,
                record.VFeiled6Value, record.VFeiled7Value, record.VFeiled8Value, record.VFeiled9Value, record.VFeiled10Value };
            switch (slot)
            {
                case 0: return record.VDeviceID;
                case 1: return record.VRecordIndex.ToString();
                case 2: return record.Vdatetime.ToString("yyyy-MM-dd HH:mm:ss");
                case 3: return record.VCalibrationTime.ToString("yyyy-MM-dd");
                case 4: return record.vAlcoholString;
                case 5: return record.VTestModle;
                case 6: return record.VtemperatureString ?? record.VTemperature.ToString();
                case 7: return record.VGPSLO;
                case 8: return record.VGPSLA;
            }
            // Slots 12 to 21 hold the ten field values, with slot 12 being VFeiled1Value; slots 9
            // to 11 and any other number give an empty cell. Example: slot 15 gives VFeiled4Value.
            return slot >= 12 && slot <= 21 ? fields[slot - 12] : "";
        }
    }
}
