/*
 * Holds the texts the main window shows: the window title, labels and button captions as fixed
 * strings, plus six column titles that start null, so the model's own titles stand unless they are
 * set.
 */
namespace HID_PnP_Demo.Entity
{
    /// <summary>
    /// The English texts of the main window. A Text_Title_* left null keeps the model's own title
    /// for that column.
    /// </summary>
    class LanguageMain
    {
        //主窗口
        public string Text_Main_HeaderText = "Breathalyzer Download";
        public string Text_Main_SN = "SN";
        public string Text_Main_RecordNo = "Start Record No.";
        public string Text_Main_TotalNoOfRecords = "Total No. of Records";
        public string Text_Main_NoOfRecordUpload = "No. of Records to Upload";
        public string Text_Main_Uplode = "Upload";
        public string Text_Main_GetAll = "Print";
        public string Text_Main_Query = "Query";
        public string Text_Main_LastCalibrationDate = "Last Calibration Date";

        //标题
        public string Text_Title_DeviceSN;
        /// <summary>
        /// In order, these six match title slots 0 to 5 in MainForm.FillGrid; a null here keeps the
        /// model's title for that column.
        /// </summary>
        public string Text_Title_RecordNo;
        public string Text_Title_DateTime;
        public string Text_Title_CalibrationDate;
        public string Text_Title_AlcoholContent;
        public string Text_Title_TestMode;

        //记录
        public string String_Code_discontinued = "Discontinued";
        public string String_Code_refuse = "Refuse";
        public string String_Code_manual = "Manual";
        public string String_Code_auto = "Auto";
        public string String_Code_passive = "Passive";
    }
}
