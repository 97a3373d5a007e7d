/*
 * Shows a modeless window that turns an exit code into an end-user message. The code is decoded
 * against the given list's file, and ExitCodeUserMessageFormatter then looks up the message in a
 * second lookup file. The last code that parsed successfully is kept in a static field and
 * prefilled in the next instance.
 */
using System;
using System.Windows.Forms;
using Solrato.InstrumentCommunication;

namespace Solrato.InstrumentTerminal
{
    public partial class FindExitCodeUserMessageDialog : Form
    {
        /// <summary>
        /// Shared by all instances; it starts as a sample code and is overwritten on each
        /// successful parse.
        /// </summary>
        static string _lastExitCode = "73:0:409";

        private ExitCodeListInfo _info;
        private string _lookupFileName;

        public FindExitCodeUserMessageDialog()
        {
            InitializeComponent();
        }

        public FindExitCodeUserMessageDialog(ExitCodeListInfo info, string lookupFileName) : this()
        {
            _info = info;
            _lookupFileName = lookupFileName;
            _exitCodeTextBox.Text = _lastExitCode;
        }

        public static void ShowDialog(IWin32Window parent, ExitCodeListInfo info, string lookupFileName)
        {
            FindExitCodeUserMessageDialog dialog = new FindExitCodeUserMessageDialog(info, lookupFileName);
            dialog.Show(parent);
        }

        private void _closeButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void _findButton_Click(object sender, EventArgs e)
        {
            try
            {
                ExitCode exitCode;
                if (ExitCode.TryParse(_exitCodeTextBox.Text, out exitCode))
                {
                    // Stored in the parser's normalized ToString form, not as the user typed it.
                    _lastExitCode = exitCode.ToString();
                    ExitCodeUserMessageFormatter messageFormatter = new ExitCodeUserMessageFormatter(new ExitCodeDecoder(exitCode, _info.FileName), _lookupFileName);
                    // On failure a warning box is shown first, then whatever Message the formatter
                    // produced is still displayed.
                    if (!messageFormatter.Success)
                        MessageBox.Show(this, "Failed to find matching description in : "+_lookupFileName);
                    _descriptionTextBox.Text = messageFormatter.Message;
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
    }
}
