/*
 * Starts the Windows Forms application as a single instance. Main asks RunningInstance for another
 * process with the same process name and the same executable path. If one exists,
 * HandleRunningInstance restores and focuses that process's main window and this process exits.
 * Otherwise MainForm runs. An exception that escapes Application.Run has its message and stack
 * trace appended to a daily error log, and the message is shown to the user.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;

namespace HID_PnP_Demo
{
    static class Program
    {
        /// <summary>
        /// The value 1 is the Win32 show-normal command passed to ShowWindowAsync.
        /// </summary>
        const int WS_SHOWNORMAL = 1;
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Process instance = RunningInstance();
            if (instance == null)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                try
                {
                    // Blocks in the message loop until the main form closes. Exceptions that
                    // propagate out of it land in the catch below.
                    Application.Run(new MainForm());
                
                   
                   
                }
                catch(Exception e) {
                    toErrorLog(e.Message);
                    toErrorLog(e.StackTrace);
                    MessageBox.Show("ER11 "+e.Message);
                }
            }
            else
            {
                HandleRunningInstance(instance);
            }
        }
        public static void toErrorLog(String strLine)
        {
            // CreateDirectory does nothing if the folder already exists, so this is harmless on
            // every call.
            Directory.CreateDirectory(System.Environment.CurrentDirectory + "\\excel");
            // One log file per day, named by the yyyyMMdd date, with no extension. Repeated calls
            // on the same day append to the same file.
            string athPath = System.Environment.CurrentDirectory + "\\excel\\Er" + DateTime.Now.ToString("yyyyMMdd") + "AppEr";
            FileStream aFile = new FileStream(athPath,FileMode.Append,FileAccess.Write);
            // UTF-16 text. Closing the writer flushes the line before the stream is closed.
            StreamWriter sw = new StreamWriter(aFile, System.Text.Encoding.Unicode);
            sw.WriteLine(strLine);
            sw.Close();
            aFile.Close();
        }
        #region Running the first instance
        public static Process RunningInstance()
        {
            Process current = Process.GetCurrentProcess();
            Process[] processes = Process.GetProcessesByName(current.ProcessName);
            foreach(Process process in processes)
            {
                if (process.Id != current.Id)
                {
                    // Forward slashes are turned into backslashes before comparing, so only a copy
                    // started from this same executable file counts as a match.
                    if (Assembly.GetExecutingAssembly().Location.Replace("/", "\\") == process.MainModule.FileName)
                    {
                        return process;
                    }
                }
            }
            return null;
        }
        #endregion
        #region Handle the API Function
        [DllImport("User32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);
        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        #endregion
        
        public static void HandleRunningInstance(Process instance)
        {
            // The window is first restored to its normal size and then brought to the front.
            ShowWindowAsync(instance.MainWindowHandle, WS_SHOWNORMAL);
            SetForegroundWindow(instance.MainWindowHandle);
        }
    }
}
