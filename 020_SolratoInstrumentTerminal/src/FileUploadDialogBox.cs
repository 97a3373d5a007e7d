/*
 * Dialog that browses an instrument directory and queues selected files for upload to the PC. It
 * runs "dir -c2,4" commands on its own InstrumentLink and turns each output line into a list item.
 * Items gather in a cache that a 500 ms timer flushes while a listing runs, and Ready flushes
 * whatever is left. Double-clicking a directory lists it; the upload button hands chosen files and
 * a local folder to the shared UploadQueue. Closing detaches and disposes the link.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Solrato.InstrumentCommunication;
using System.IO;
using Solrato.InstrumentCommunication.EventArgs;

namespace Solrato.InstrumentTerminal
{
    partial class FileUploadDialogBox : Form
    {
        private TerminalForm _terminalForm;

        /// <summary>
        /// With null arguments nothing is connected or listed, and the form keeps its own icon.
        /// </summary>
        public FileUploadDialogBox()
            : this(null, null)
        {
        }
        /// <summary>
        /// Entries parsed from Output events wait here until the timer tick or Ready moves them
        /// into the list view in one batch.
        /// </summary>
        List<ListViewItem> _fillListViewCache = new List<ListViewItem>();
        public FileUploadDialogBox(TerminalForm parentForm, UploadQueue uploadTo)
        {
            InitializeComponent();
            _terminalForm = parentForm;
            _uploadTo = uploadTo;
            if (_terminalForm != null)
            {
                this.Icon = _terminalForm.Icon;
            }
            // The dialog owns a separate link to the terminal form's address, so its listing
            // commands don't go through the terminal's own link; OnClosed disposes it.
            _link = new InstrumentLink();
            if (_terminalForm != null)
            {
                _link.Connect(_terminalForm.InstrumentAddress);
            }
            _link.Output += new OutputEventHandler(_link_Output);
            _link.Ready += new ReadyEventHandler(_link_Ready);

            _listViewUpdateTimer.Interval = 500;
            _listViewUpdateTimer.Start();
            if (_terminalForm != null)
            {
                // The first listing shows the terminal's current directory. The label reads "?"
                // until the listing's header line arrives.
                _link.StartCommand("dir -c2,4 \"" + _terminalForm.CurrentInstrumentDirectory + "\"");
            }
            _currentDirectoryLabel.Text = "?";
        }

        /// <summary>
        /// Navigates relative to the terminal form's CurrentInstrumentDirectory. For example
        /// "\data\logs\" with ".." loses its trailing separator, then Path.GetDirectoryName gives
        /// "\data"; with "sub" it becomes "\data\logs\sub". ".." at the root lists the root again.
        /// </summary>
        private void GoToDir(string directory)
        {
            if (_link.IsBusy)
            {
                // While a listing runs, only the latest request is kept, and Ready replays it.
                _goToDirectoryWhenReady = directory;
                return;
            }
            // The view and the cache are emptied before the new command, so entries from two
            // directories never mix.
            _listView.Items.Clear();
            _goToDirectoryWhenReady = null;

            _listViewUpdateTimer.Interval = 500;
            _listViewUpdateTimer.Start();
            _fillListViewCache.Clear();
            string currentDir = _terminalForm.CurrentInstrumentDirectory;
            // Path.GetDirectoryName gives null or empty only for a root, which must keep its
            // separator.
            bool isRoot = string.IsNullOrEmpty(Path.GetDirectoryName(currentDir));
            if (!isRoot)
            {
                if (currentDir.EndsWith("\\") || currentDir.EndsWith("/"))
                {
                    currentDir = currentDir.Substring(0, currentDir.Length - 1);
                }
            }

            if (directory == "..")
            {
                if (!isRoot)
                {
                    currentDir = Path.GetDirectoryName(currentDir);
                }
            }
            else
            {
                currentDir = Path.Combine(currentDir, directory);
            }
            _link.StartCommand("dir -c2,4 \"" + currentDir + "\"");
        }


        private InstrumentLink _link;
        private string _goToDirectoryWhenReady;

        private void _link_Output(object sender, OutputEventArgs e)
        {
            string line = e.Text.Trim();
            // Summary lines of the listing are skipped.
            if ((line.IndexOf("File(s). ") != -1) || (line.IndexOf("Dir(s). ") != -1))
            {
                return;
            }
            // The header line, matched case-insensitively, gives the directory the instrument
            // actually listed. It becomes the terminal's current directory, which later navigation
            // and uploads build on.
            if (line.ToLower().StartsWith("directory of "))
            {
                line = line.Substring("directory of ".Length).Trim();
                _terminalForm.CurrentInstrumentDirectory = line;
                _currentDirectoryLabel.Text = line;
                if ((line != "\\") && (line != "/"))
                {
                    // The ".." entry goes into the view directly rather than the cache, so it
                    // comes before every cached entry.
                    ListViewItem i = new ListViewItem();
                    i.ImageKey = IMAGEKEY_DIR;
                    i.Text = "..";
                    _listView.Items.Add(i);
                }
                return;
            }
            ListViewItem item = new ListViewItem();
            // The "<Dir>" prefix is tested on the untrimmed text. For example "<Dir> logs" becomes
            // directory item "logs".
            line = e.Text;
            if (line.StartsWith("<Dir>"))
            {
                item.ImageKey = IMAGEKEY_DIR;
                line = line.Substring(5).Trim();
                if (line == "..")
                {
                    // The listing's own ".." is dropped because the header has already added one.
                    return;
                }
            }
            else
            {
                item.ImageKey = IMAGEKEY_FILE;
                line = line.Trim();
            }
            item.Text = line;
            _fillListViewCache.Add(item);
        }

        private void _link_Ready(object sender, ReadyEventArgs e)
        {
            // Ready ends every listing; the timer stops and the cache is flushed once more before
            // any pending navigation starts.
            _listViewUpdateTimer.Stop();
            if (_fillListViewCache.Count > 0)
            {
                _listView.Items.AddRange(_fillListViewCache.ToArray());
                _fillListViewCache.Clear();
            }
            if (_goToDirectoryWhenReady != null)
            {
                GoToDir(_goToDirectoryWhenReady);
            }
        }

        private void _cancelButton_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void label1_Click(object sender, System.EventArgs e)
        {

        }

        const string IMAGEKEY_DIR = "Dir";
        const string IMAGEKEY_FILE = "File";

        private void _uploadButton_Click(object sender, System.EventArgs e)
        {
            int selectedFiles = 0;
            // Only file items count; selected directories are ignored.
            foreach (ListViewItem selectedItem in _listView.SelectedItems)
            {
                if (selectedItem.ImageKey == IMAGEKEY_FILE)
                {
                    selectedFiles++;
                }
            }
            if (selectedFiles <= 0)
            {
                // Without file selections, only a Button sender prompts for a path, repeating
                // until the text is non-empty or the prompt is cancelled. A double-click from the
                // list view passes the ListView and ends here.
                if (sender is Button)
                {
                    do
                    {
                        if (!InputTextDialogBox.ShowInputDialogBox(this, "Upload File(s) from Instrument", "Path to instrument file:", ref _manuallyEnteredFileName))
                        {
                            return;
                        }
                    } while (string.IsNullOrEmpty(_manuallyEnteredFileName));
                }
                else
                {
                    // No files selected and not manual call to upload => return without done anything!
                    return;
                }
            }
            else
            {
                // Clearing the manual name is what later selects the branch that uploads the list
                // selections.
                _manuallyEnteredFileName = "";
            }
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.ShowNewFolderButton = true;
            // The folder dialog starts at the saved UploadPath. Only uploads of list selections
            // store the chosen folder back.
            fbd.SelectedPath = Properties.Settings.Default.UploadPath;
            if (fbd.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            if (string.IsNullOrEmpty(_manuallyEnteredFileName))
            {
                Properties.Settings.Default.UploadPath = fbd.SelectedPath;
                foreach (ListViewItem item in _listView.SelectedItems)
                {
                    if (item.ImageKey == IMAGEKEY_FILE)
                    {
                        // Each file's instrument path is the current instrument directory plus the
                        // item text.
                        string instrumentFilePath = Path.Combine(_terminalForm.CurrentInstrumentDirectory, item.Text);
                        _uploadTo.AddFile(instrumentFilePath, fbd.SelectedPath);
                    }
                }
            }
            else
            {
                _uploadTo.AddFile(_manuallyEnteredFileName, fbd.SelectedPath);
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Only a single selected directory is opened. Files are handled by the MouseDoubleClick
        /// handler below.
        /// </summary>
        private void _listView_DoubleClick(object sender, System.EventArgs e)
        {
            if (_listView.SelectedItems.Count != 1)
            {
                return;
            }
            ListViewItem selectedItem = _listView.SelectedItems[0];
            if (selectedItem.ImageKey == IMAGEKEY_DIR)
            {
                GoToDir(selectedItem.Text);
                return;
            }
        }

        private void FileUploadDialogBox_Load(object sender, System.EventArgs e)
        {

        }

        private void _listViewUpdateTimer_Tick(object sender, System.EventArgs e)
        {
            if (_fillListViewCache.Count > 0)
            {
                _listView.Items.AddRange(_fillListViewCache.ToArray());
                _fillListViewCache.Clear();
            }
        }

        private void _listView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicking a file starts an upload with the list view as sender. On a
            // directory, no file is selected, so the upload handler returns and only navigation
            // happens.
            _uploadButton_Click(sender, e);
        }

        private void _listView_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }

        protected override void OnClosed(System.EventArgs e)
        {
            if (_link != null)
            {
                // The link is detached and set to null, so a later close skips this block.
                _link.Output -= new OutputEventHandler(_link_Output);
                _link.Ready -= new ReadyEventHandler(_link_Ready);
                _link.Dispose();
                _link = null;
            }
            base.OnClosed(e);
        }

        private UploadQueue _uploadTo;
        /// <summary>
        /// Static, so the last typed path persists across dialog instances; it is passed by ref
        /// into the input dialog.
        /// </summary>
        static string _manuallyEnteredFileName = "";
    }
}
