/*
 * Supplies Spanish text for the main-screen labels and the Text_Title column captions by filling
 * the LanguageMain fields in the constructor.
 */
namespace HID_PnP_Demo.Entity
{
    class LanguageMainSpanish : LanguageMain
    {
        /// <summary>
        /// Every value is set at construction, so an instance is ready to read as soon as it is
        /// created.
        /// </summary>
        public LanguageMainSpanish()
        {
            Text_Main_HeaderText = "Obvenia Jupiter Download";
            Text_Main_SN = "SN";
            Text_Main_RecordNo = "Comienzo de nro.";
            Text_Main_TotalNoOfRecords = "Nro. total de registros";
            Text_Main_NoOfRecordUpload = "Nro. de registros subir";
            Text_Main_Uplode = "Subir";
            Text_Main_GetAll = "Imprimir";
            Text_Main_Query = "Consulta";
            Text_Main_LastCalibrationDate = "Fecha ultima calibracion";
            Text_Title_DeviceSN = "Dispositivo SN";
            Text_Title_RecordNo = "Comienzo de nro. de. registros";
            Text_Title_DateTime = "Dia/Hora";
            Text_Title_CalibrationDate = "Ultima calibracion";
            Text_Title_AlcoholContent = "Concentracion de alcohol";
            Text_Title_TestMode = "Modo de";
        }
    }
}
