/*
 * Opens firmware package files through one shared dialog that remembers the folder last used, both
 * for the rest of the run and, through the saved settings, for later runs.
 */
using System.DirectoryServices;
using System.IO;
using System.Windows.Forms;
using Solrato.InstrumentTerminal.Properties;

namespace Solrato.InstrumentTerminal
{
    public class Common
    {
        /// <summary>
        /// Shared by all callers. Its starting folder is read from the settings once, when the
        /// class is first used.
        /// </summary>
        static OpenFileDialog _firmwareOpenFileDialog = new OpenFileDialog
        {
            Title = "Open Firmware Package",
            Filter = "Firmware Packages (*.FwP)|*.FwP|All Files (*.*)|*.*",
            DefaultExt = "FwP",
            AddExtension = true,
            CheckPathExists = true, 
            InitialDirectory = Settings.Default.FirmwarePackageDir,
        };

        public static string FirmwareOpenFileDialog(IWin32Window parent)
        {
            // Clears the previous file name so that an old choice is not selected in advance.
            _firmwareOpenFileDialog.FileName = "";

            if (_firmwareOpenFileDialog.ShowDialog(parent) != DialogResult.OK)
            {
                return null;
            }

            // Only a confirmed choice updates and saves the folder. Cancel returns null and
            // changes nothing.
            _firmwareOpenFileDialog.InitialDirectory = Path.GetDirectoryName(_firmwareOpenFileDialog.FileName);
            Settings.Default.FirmwarePackageDir = _firmwareOpenFileDialog.InitialDirectory;
            Settings.Default.Save();

            return _firmwareOpenFileDialog.FileName;
        }
    }
}
