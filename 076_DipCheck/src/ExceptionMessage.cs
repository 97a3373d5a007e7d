using System;
using System.Windows.Forms;

namespace DipCheck {
    /// <summary>
    /// Shows an exception that a form or control caught to the user in an error message box.
    /// </summary>
    public class ExceptionMessage {
        public static void Show(Exception ex) {
            MessageBox.Show(ex.Message, My.MySettingsProperty.Settings.caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
