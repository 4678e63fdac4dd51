/*
 * Main-window language variant whose constructor replaces only the header text.
 */
using System.Windows.Forms;
using HID_PnP_Demo.Entity;

namespace HID_PnP_Demo.Entity
{
    class LanguageMainIndia : LanguageMain
    {
        public LanguageMainIndia()
        {
            Text_Main_HeaderText = "GANM ABA-1212";
        }
    }
}
