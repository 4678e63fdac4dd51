/*
 * Sets the inherited LanguageMain text fields to Lithuanian strings in the constructor, covering
 * the Text_Main labels, Text_Title captions and String_Code mode names. The header text and SN
 * label keep their untranslated values.
 */
using System.Windows.Forms;

namespace HID_PnP_Demo.Entity
{
    class LanguageMainLTU: LanguageMain
    {
        public LanguageMainLTU()
        {
            Text_Main_HeaderText="WellATDDownload";
            Text_Main_SN="SN";
            Text_Main_RecordNo = "Pirmo įrašo nr.";
            Text_Main_TotalNoOfRecords = "Viso įrašų";
            Text_Main_NoOfRecordUpload = "Nuskaitytų įrašų kiekis";
            Text_Main_Uplode = "Nuskaityti";
            Text_Main_GetAll = "Spausdinti";
            Text_Main_Query = "Atrinkti";
            Text_Main_LastCalibrationDate = "Kalibravimo data";

            //标题
            Text_Title_AlcoholContent = "Alkoholio kiekis";
            Text_Title_TestMode = "Testo budas";

            //记录
            String_Code_discontinued = "Nutraukimas";
            String_Code_refuse = "Atmestas";
            String_Code_manual = "Rankiniu";
            String_Code_auto = "Automatinis";
            String_Code_passive = "Pasyvus";



        }

    }
}
