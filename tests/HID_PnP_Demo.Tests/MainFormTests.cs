/*
 * Drives the main window through its buttons against a simulated device with ID bytes 12 34 56 78
 * and three records, then checks the text boxes, the grid, the CSV file and the message label.
 * Each test gets a fresh form and its own temporary directory as the current directory, so the
 * excel folder it prints into starts empty. Dispose restores the directory and the DEVICE_IMAGE
 * variable. These process-wide settings are why the assembly turns off parallel test runs.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace HID_PnP_Demo.Tests
{
    // The tests' App.config picks DataTypeMercury and the Lithuanian texts.
    public class MainFormTests : IDisposable
    {
        private readonly string oldDirectory = Environment.CurrentDirectory;
        private readonly string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly MainForm form;

        public MainFormTests()
        {
            Directory.CreateDirectory(directory);
            Environment.CurrentDirectory = directory;
            // The device reads this variable only when it first connects on a button press, so it
            // is set before any click.
            Environment.SetEnvironmentVariable("DEVICE_IMAGE", Images.Device(new byte[] { 0x12, 0x34, 0x56, 0x78 }, 3));
            form = new MainForm();
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            Environment.CurrentDirectory = oldDirectory;
            Environment.SetEnvironmentVariable("DEVICE_IMAGE", null);
        }

        private T Get<T>(string name) where T : Control
        {
            // Find searches nested controls too; index 0 is the first control with that Name.
            return (T)form.Controls.Find(name, true)[0];
        }

        private void Click(string button)
        {
            Get<Button>(button).PerformClick();
        }

        private DataGridView Grid
        {
            get { return Get<DataGridView>("dgvRecords"); }
        }

        [Fact]
        public void UploadQueryAndPrint()
        {
            Click("btnUpload");
            Assert.Equal("12345678", Get<TextBox>("txtSN").Text);
            Assert.Equal("3", Get<TextBox>("txtTotal").Text);
            Assert.Equal("2024-01-10", Get<TextBox>("txtCalibration").Text);
            Assert.Equal(3, Grid.Rows.Count);
            Assert.Equal("2024-03-15 10:20:30", Grid.Rows[2].Cells[2].Value);
            Assert.Equal("0.250mg/L", Grid.Rows[2].Cells[4].Value);

            // Clearing first means the three rows counted next come from the query alone.
            Grid.Rows.Clear();
            // Both dates are 15 March, the day every built record is taken; the SN the query
            // passes is the 12345678 that the upload left in txtSN.
            Get<DateTimePicker>("dtpStart").Value = new DateTime(2024, 3, 15);
            Get<DateTimePicker>("dtpEnd").Value = new DateTime(2024, 3, 15);
            Click("btnQuery");
            Assert.Equal(3, Grid.Rows.Count);
            Assert.Equal("AB123CD", Grid.Rows[0].Cells[6].Value);

            Click("btnPrint");
            string[] lines = File.ReadAllLines(Directory.GetFiles(Path.Combine(directory, "excel"), "*.csv")[0]);
            // A header line plus the three rows.
            Assert.Equal(4, lines.Length);
            Assert.StartsWith("12345678,1,2024-03-15 10:20:30,2024-01-10,0.250mg/L,Refuse,AB123CD,", lines[1]);
        }

        [Fact]
        public void UploadPartOfTheRecords()
        {
            // Start 2 with count 5 on a three-record device clamps to records 2 and 3.
            Get<NumericUpDown>("numRecordNo").Value = 2;
            Get<NumericUpDown>("numUploadCount").Value = 5;
            Click("btnUpload");
            Assert.Equal(2, Grid.Rows.Count);
            Assert.Equal("2", Grid.Rows[0].Cells[1].Value);
        }

        [Fact]
        public void SetIdAndClearRecordsChangeTheDevice()
        {
            Get<TextBox>("txtSN").Text = "abcdef";
            Click("btnSetID");
            Click("btnUpload");
            // Only the first three ID bytes are written, so the fourth, 78, stays.
            Assert.Equal("ABCDEF78", Get<TextBox>("txtSN").Text);

            Click("btnClear");
            Click("btnUpload");
            // After the clear, the count is 0, so the upload loop reads no record.
            Assert.Equal("0", Get<TextBox>("txtTotal").Text);
            Assert.Equal(0, Grid.Rows.Count);
        }

        [Fact]
        public void SetIdRefusesTextThatIsNotSixHexDigits()
        {
            // G is not a hex digit, so nothing is sent and the ID read back is unchanged.
            Get<TextBox>("txtSN").Text = "ABCDEG";
            Click("btnSetID");
            Assert.Equal("The ID must be six hex digits.", Get<Label>("lblMessage").Text);
            Click("btnUpload");
            Assert.Equal("12345678", Get<TextBox>("txtSN").Text);
        }

        [Fact]
        public void WithoutDeviceTheWindowSaysSo()
        {
            // Cleared before the new form first connects, so its open finds no device.
            Environment.SetEnvironmentVariable("DEVICE_IMAGE", null);
            using (MainForm unplugged = new MainForm())
            {
                unplugged.Show();
                ((Button)unplugged.Controls.Find("btnClear", true)[0]).PerformClick();
                Assert.Equal("No device connected.", unplugged.Controls.Find("lblMessage", true)[0].Text);
            }
        }

        [Fact]
        public void LithuanianTextsShowOnTheWindow()
        {
            Assert.Equal("WellATDDownload", form.Text);
            Assert.Equal("Nuskaityti", Get<Button>("btnUpload").Text);
            Assert.Equal("Spausdinti", Get<Button>("btnPrint").Text);
            Click("btnUpload");
            Assert.Equal("Alkoholio kiekis", Grid.Columns[4].HeaderText);
            // Column 0 keeps the model's title because the language gives none for that slot,
            // while column 4 takes the language's title.
            Assert.Equal("Device", Grid.Columns[0].HeaderText);
        }
    }
}
