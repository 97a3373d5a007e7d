/*
 * Lets the user pick the directory that holds the instrument firmware binaries, keeping a
 * most-recent-first list of past choices in the application settings. The caller can seed
 * SelectedPath and then calls DoModal, which rebuilds the combo box from that path, the saved
 * firmware directory and the saved recent list before showing the form. The browse button fills
 * the combo box from a folder picker. The OK handler checks that the directory holds both required
 * binaries, and it can also ask for a product solution file. Only when every check passes does it
 * save the directory, list and options and close with OK.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Solrato.InstrumentTerminal.Properties;

namespace Solrato.InstrumentTerminal
{
    public partial class BrowseForFirmwareDirectoryDialog : Form
    {
        /// <summary>
        /// Read by DoModal to put this path first in the list, and overwritten with the accepted
        /// directory when OK succeeds.
        /// </summary>
        public string SelectedPath { get; set; }
        /// <summary>
        /// Stays null unless the deploy-files check box is ticked and AskForSolution returns a
        /// file.
        /// </summary>
        public string ProductSolutionFile { get; set; }

        /// <summary>
        /// Holds the same entries as the combo box, newest first, and compares them
        /// case-insensitively. The OK handler trims it to 20 entries before saving it.
        /// </summary>
        private readonly List<string> _recentLocationList = new List<string>();

        public BrowseForFirmwareDirectoryDialog()
        {
            InitializeComponent();
        }

        private void _browseButton_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                folderBrowserDialog.Description = "Select the directory containing the firmware binaries";
                folderBrowserDialog.ShowNewFolderButton = false;

                // Walks up from the typed path to the nearest directory that exists, so the picker
                // opens somewhere valid. For example, "C:\fw\build\gone" becomes "C:\fw\build" if
                // that exists. At a root, GetDirectoryName gives null, which ends the loop.
                string dir = _locationComboBox.Text.Trim();
                while (!string.IsNullOrWhiteSpace(dir) && !Directory.Exists(dir))
                {
                    dir = Path.GetDirectoryName(dir);
                }

                if (!string.IsNullOrWhiteSpace(dir))
                {
                    folderBrowserDialog.SelectedPath = dir;
                }

                if (folderBrowserDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // A new choice goes to the top of both the list and the combo box, so the two stay
                // in step. A path already present, in any letter case, is only put in the text.
                if (!_recentLocationList.Contains(folderBrowserDialog.SelectedPath, StringComparer.InvariantCultureIgnoreCase))
                {
		    _recentLocationList.Insert(0, folderBrowserDialog.SelectedPath);
		    _locationComboBox.Items.Insert(0, folderBrowserDialog.SelectedPath);
                }

                _locationComboBox.Text = folderBrowserDialog.SelectedPath;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void _OKButton_Click(object sender, EventArgs e)
        {
            try
            {
                string dir = _locationComboBox.Text.Trim();
                if (!Directory.Exists(dir))
                {
                    MessageBox.Show(this, "Directory does not exist", "Browse", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                    return;
                }

                // The second search runs only if the first found something, so files ends up empty
                // when either Foundation.dll or Instrument.exe is missing from the top level.
                string[] files = Directory.GetFiles(dir, "Foundation.dll", SearchOption.TopDirectoryOnly);
		if (files.Length > 0)
		{
		    files = Directory.GetFiles(dir, "Instrument.exe", SearchOption.TopDirectoryOnly);
		}

                if (files.Length == 0)
                {
                    MessageBox.Show(this, string.Format("Directory does not contain the required firmware files ({0} & {1})", "Foundation.dll", "Instrument.exe"), "Browse", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                SelectedPath = dir;
                // This value is set before the solution prompt. If that prompt is cancelled, the
                // return below leaves the dialog open and nothing is saved in this call.
                Settings.Default.FirmwareBinaryDir = dir;

                ProductSolutionFile = null;
                if ( _includeDeployFilesCheckBox.Checked )
                {
                    ProductSolutionFile = AskForSolution();
                    if ( string.IsNullOrEmpty(ProductSolutionFile) )
                    {
                        return;
                    }
                }
            
                // Moves the accepted directory to the front, dropping any earlier entry that
                // differs only in case, and then keeps at most 20 entries.
                for (int i = 0; i < _recentLocationList.Count; i++)
                {
                    if (_recentLocationList[i].Equals(dir, StringComparison.InvariantCultureIgnoreCase))
                    {
                        _recentLocationList.RemoveAt(i);
                        break;
                    }
                }
                _recentLocationList.Insert(0, dir);

                while (_recentLocationList.Count > 20)
                {
                    _recentLocationList.RemoveAt(_recentLocationList.Count - 1);
                }

                // Stored with one entry per line. DoModal splits on both '\n' and '\r' when
                // reading it back.
                Settings.Default.RecentFirmwareDirs = string.Join("\n", _recentLocationList);
                Settings.Default.IncludeDeployFiles = _includeDeployFilesCheckBox.Checked;
                if ( _includeDeployFilesCheckBox.Checked )
                {
                    Settings.Default.ProductSolutionFile = ProductSolutionFile;
                }
                Settings.Default.Save();

                // Setting DialogResult on a modal form closes it, so ShowDialog in DoModal
                // returns.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }

	/// <summary>
	/// Shows the file picker again and again until the chosen file has a sibling "deploy" directory
	/// and a "product\product.h" file. Returns null if the user cancels at any point. The picker
	/// opens at the last saved solution file.
	/// </summary>
	private string AskForSolution()
	{
            string previousPath = Settings.Default.ProductSolutionFile;

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = true;;
            if ( !string.IsNullOrWhiteSpace(previousPath) )
            {
                openFileDialog.InitialDirectory = Path.GetDirectoryName(previousPath);
                openFileDialog.FileName = previousPath;
            }
            openFileDialog.Title = "Product solution file";

            for (;;)
	    {
                if (openFileDialog.ShowDialog(this) != DialogResult.OK)
		{
		    return null;
		}

		// The chosen file is saved in the settings even before it is checked, so a rejected choice
		// is offered again next time.
		Settings.Default.ProductSolutionFile = openFileDialog.FileName;

		string sourceDir = Path.GetDirectoryName(openFileDialog.FileName);
		string deployDir = Path.Combine(sourceDir, "deploy");
		if ( !Directory.Exists(deployDir) )
		{
		    MessageBox.Show(this, string.Format("Cannot find \"deploy\" directory that shall be located in same folder as the solution"));
		    continue;
		}
		string productFile = Path.Combine(sourceDir, Path.Combine("product", "product.h"));
		if ( !File.Exists(productFile) )
		{
		    MessageBox.Show(this, string.Format("Cannot find the required file \"product\\product.h\" that shall be loaced in the same directory as the solution."));
		    continue;
		}
		break;
	    }

	    return openFileDialog.FileName;
	}
        
        /// <summary>
        /// Treats null, blank, or text made only of quotes, spaces and tabs as missing, as well as
        /// any path that does not exist. For example, "\"\"" counts as missing.
        /// </summary>
        private bool IsMissingDir(string directory)
        {
            if (string.IsNullOrWhiteSpace(directory))
            {
                return true;
            }
            if (string.IsNullOrWhiteSpace(directory.Trim('\"', ' ', '\t')))
            {
                return true;
            }
            return !Directory.Exists(directory);
        }
        
        public DialogResult DoModal(IWin32Window parent)
        {
            // Builds the list in order: the caller's SelectedPath, then the saved firmware
            // directory, then the saved recent entries, skipping duplicates in any letter case.
            // Only the first two are checked for existence.
            _locationComboBox.Items.Clear();
            
            try
            {

                _recentLocationList.Clear();

                // add previous selection
                if (!IsMissingDir(this.SelectedPath))
                {
                    _recentLocationList.Add(this.SelectedPath);
                }

                // add default directory
                string defaultDir = Settings.Default.FirmwareBinaryDir ;
                if (!IsMissingDir(defaultDir) 
                &&  !_recentLocationList.Contains(defaultDir, StringComparer.InvariantCultureIgnoreCase))
                {
		    _recentLocationList.Add(defaultDir);
		}


                // add recent list
                string[] recentDirs = Settings.Default.RecentFirmwareDirs.Split( new [] {'\n', '\r'} ) ;
                foreach (string recentDir in recentDirs)
                {
		  if (!string.IsNullOrWhiteSpace(recentDir)
		  &&  !_recentLocationList.Contains(recentDir, StringComparer.InvariantCultureIgnoreCase))
		  {
		    _recentLocationList.Add(recentDir);
		  }
		}


                _locationComboBox.Items.AddRange(_recentLocationList.ToArray());

                // If no entries were collected, this throws. The empty catch then skips restoring
                // the check box, so it keeps its designer default.
                _locationComboBox.SelectedIndex = 0;
                _includeDeployFilesCheckBox.Checked = Settings.Default.IncludeDeployFiles;
            }
            catch
            {
            }


            ShowDialog(parent);

            // Reads the property rather than the return value of ShowDialog. It is OK only when
            // the OK handler got all the way through.
            return DialogResult;
        }

        /// <summary>
        /// The button's DialogResult and the form's CancelButton also give Cancel, so this just
        /// sets the same value explicitly.
        /// </summary>
        private void _cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void BrowseForFirmwareDirectoryDialog_Load(object sender, EventArgs e)
        {

        }
    }
}
