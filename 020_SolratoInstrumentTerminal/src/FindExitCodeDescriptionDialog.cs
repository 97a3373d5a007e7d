/*
 * Shows a modeless window that decodes an instrument exit code against an exit code list and
 * prints its error, command, library, description and parts. The constructor picks the list, takes
 * the last exit-code-shaped token from the console text or, failing that, from the clipboard, and
 * runs Find on it at once. Find and LoadErrorCodeList share _info. A list the user loads is also
 * kept in the static _loadedInfo, so later dialogs open with it in place of the list passed in,
 * and its path is saved to the settings. UpdateUI must run after _info changes so the header label
 * shows the current list.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Linq;
using System.Text;
using Solrato.InstrumentCommunication;
using Settings = Solrato.InstrumentTerminal.Properties.Settings;
using System.Text.RegularExpressions;

namespace Solrato.InstrumentTerminal
{
    public partial class FindExitCodeDescriptionDialog : Form
    {        
        /// <summary>
        /// The list that lookups run against; a file loaded by the user replaces it.
        /// </summary>
        private ExitCodeListInfo _info;
        /// <summary>
        /// The caller's list, kept even when _loadedInfo overrides _info, so the file dialog can
        /// still start at the caller's path.
        /// </summary>
        private ExitCodeListInfo _terminalInfo;
        /// <summary>
        /// Shared by every instance of the dialog and set only by LoadErrorCodeList; once set, it
        /// takes precedence over the info given to the constructor.
        /// </summary>
        private static ExitCodeListInfo _loadedInfo;
        /// <summary>
        /// Matches tokens such as "73:0:409" or "12:0x1F": a decimal number and an optional second
        /// decimal number, each followed by a colon, then a hex number with an optional 0x prefix.
        /// </summary>
        Regex _exitCodeFinderRegex = new Regex(@"\d+\:(\d+\:)?(0[xX])?[a-fA-F0-9]+", RegexOptions.Multiline);

        public FindExitCodeDescriptionDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FindExitCodeDescriptionDialog"/> class.
        /// </summary>
        /// <param name="info">Instrument information. Null brings the <see cref="LoadErrorCodeList"/></param>
        /// <param name="consoleText">Console text used to search for exit codes (if not given clipboard is used)</param>
        public FindExitCodeDescriptionDialog(ExitCodeListInfo info, string consoleText) : this()
        {
            _info = info;
            _terminalInfo = info;
            if (_loadedInfo != null)
                _info = _loadedInfo;

            // With no list at all, the user must pick one. If they cancel or the load fails, the
            // form is closed before it is shown, and ShowDialog checks IsDisposed before showing
            // it.
            if(_info == null)
            {
                if (!LoadErrorCodeList())
                {
                    Close();
                    return;
                }
            }

            // Needed here because the caller's or the shared list has not been shown yet;
            // LoadErrorCodeList refreshes the label only for files it loads itself.
            UpdateUI(); // update UI for given info

            // Console text is searched first, and the clipboard is tried only when the console
            // text holds no exit code; a null console text counts as empty.
            MatchCollection matches = _exitCodeFinderRegex.Matches(consoleText ?? String.Empty);
            if (matches.Count == 0)
                matches = _exitCodeFinderRegex.Matches(Clipboard.GetText());
            
            if(matches.Count > 0)
            {
                // With several codes in the text, the one nearest the end is decoded, e.g.
                // "5:0x10" when it follows "73:0:409".
                Match lastMatch = matches[matches.Count - 1];
                _exitCodeTextBox.Text = lastMatch.Value;
                Find();
            }
        }

        /// <summary>
        /// Central method to find exit code from different sources
        /// </summary>
        private void Find()
        {
            // Any exception from loading, parsing or decoding is shown in a message box rather
            // than escaping the button handler.
            try
            {
                // Without a list, the user is asked for one first; if they cancel, nothing is
                // decoded and the text box keeps its old content.
                if (_info == null)
                {
                    if (!LoadErrorCodeList())
                    {
                        return;
                    }
                }
                ExitCode exitCode;
                if (ExitCode.TryParse(_exitCodeTextBox.Text, out exitCode))
                {
                    // The decoder is given the list's file path, not the parsed _info, so the path
                    // stored in _info must still point at the list.
                    ExitCodeDecoder decoder = new ExitCodeDecoder(exitCode, _info.FileName);
                    StringBuilder sb = new StringBuilder("Exit code:   ");
                    sb.AppendLine(decoder.ExitCode.ToString());
                    sb.Append("Error:       ");
                    sb.AppendLine(decoder.ErrorDescription);
                    sb.Append("Command:     ");
                    sb.AppendLine(decoder.CommandName);
                    // The exit code, error and command lines are always written; the library,
                    // description and parts lines appear only when the decoder returns non-blank
                    // text.
                    if (!String.IsNullOrWhiteSpace(decoder.LibraryName))
                    {
                        sb.Append("Library:     ");
                        sb.AppendLine(decoder.LibraryName);
                    }
                    if (!String.IsNullOrWhiteSpace(decoder.CommandDescription))
                    {
                        sb.Append("Description: ");
                        sb.AppendLine(decoder.CommandDescription);
                    }
                    if (!String.IsNullOrWhiteSpace(decoder.PartDescription))
                    {
                        sb.Append("Part(s):     ");
                        sb.AppendLine(decoder.PartDescription);
                    }
                    _descriptionTextBox.Text = sb.ToString();
                }
                else
                {
                    _descriptionTextBox.Text = "Invalid exit code : " + _exitCodeTextBox.Text;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
            }
        }

        /// <summary>
        /// Lets the user select an exit code list file and checks if it is a valid file
        /// </summary>
        /// <returns><c>true</c> when the user selected an exit code file, false otherwise.</returns>
        private bool LoadErrorCodeList()
        {            
            // The file dialog opens preselected on the caller's list if there is one, otherwise on
            // the current list.
            if(_terminalInfo != null)
                _openFileDialog.FileName = _terminalInfo.FileName;
            else if(_info != null)
                _openFileDialog.FileName = _info.FileName;

            // Cancelling leaves _info, _loadedInfo and the saved setting unchanged.
            if (_openFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return false;
            }

            try
            {
                // The ExitCodeListInfo constructor reads the whole file, so an I/O error throws
                // here before any state or setting is changed.
                ExitCodeListInfo newInfo = new ExitCodeListInfo(_openFileDialog.FileName);
                _loadedInfo = newInfo;
                _info = newInfo;
                // Saving the path lets InstrumentExitCodeListFinder try this file before any other
                // the next time it searches.
                Settings.Default.ManuallyAddedExitCodeListFile = _openFileDialog.FileName;
                Settings.Default.Save();
                UpdateUI();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="parent">Windows form parent</param>
        /// <param name="info">Instrument information. Null brings the <see cref="LoadErrorCodeList"/></param>
        /// <param name="consoleText">Console text used to search for exit codes (if not given clipboard is used)</param>
        /// <returns></returns>
        public static ExitCodeListInfo ShowDialog(IWin32Window parent, ExitCodeListInfo info, string consoleText)
        {
            FindExitCodeDescriptionDialog dialog = new FindExitCodeDescriptionDialog(info, consoleText);
            if (dialog.IsDisposed)
            {
                return null;
            }
            // Show is modeless, so this returns as soon as the window opens. The returned list is
            // the one chosen so far; files loaded later in the open window do not change it.
            dialog.Show(parent);
            return dialog._info;
        }

        private void UpdateUI()
        {
            if (_info == null)
            {
                _sourceLabel.Text = "Searching exit codes for: No exit code list loaded!";
                
            }
            else
            {
                _sourceLabel.Text = String.Format(
                    CultureInfo.CurrentCulture,
                    "Searching exit codes for: {0}, version: {1}, date: {2}",
                    _info.BuiltFor,
                    _info.VersionString,
                    _info.DateString
                );
            }
        }

        private void _loadButton_Click(object sender, EventArgs e)
        {
            LoadErrorCodeList();
        }

        private void _findButton_Click(object sender, EventArgs e)
        {
            Find();
        }

        private void _closeButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            Close();
        }
    }
}
