/*
 * Edits the list of exit codes the simulator reports at startup, kept in application settings as a
 * comma-separated string. The constructor loads the stored list. OK splits the text, validates
 * each entry with ExitCode.TryParse, stores the entries in ExitCode's own text form and saves
 * them. DoModal returns that list along with whether OK was chosen.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Solrato.InstrumentCommunication;

namespace InstrumentSimulator
{
    public partial class SimulateStartupExitCodesDialog : Form
    {
        public static bool DoModal(IWin32Window parent, out string simulatedExitCodeList)
        {
            var dialog = new SimulateStartupExitCodesDialog();
            var dialogResult = dialog.ShowDialog(parent);
            // Read even after Cancel. In that case it holds the list loaded from settings,
            // unchanged.
            simulatedExitCodeList = dialog._simulatedExitCodeList;
            return dialogResult == DialogResult.OK;
        }

        private string _simulatedExitCodeList;

        public SimulateStartupExitCodesDialog()
        {
            InitializeComponent();
            _simulatedExitCodeList = Properties.Settings.Default.StartupExitCodeList;
            // Adds a space after each comma for display only. Spaces are separators when parsing,
            // so this reads back as the same list.
            _startupExitCodeListTextBox.Text = _simulatedExitCodeList.Replace(",", ", ");
        }

        private void SimulateStartupExitCodesDialog_Load(object sender, EventArgs e)
        {

        }

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            // Commas, semicolons, spaces and tabs all separate entries, and empty pieces are
            // dropped. For example, "1:2, ;3:4" yields two parts.
            var parts = _startupExitCodeListTextBox.Text.Split(new[] { ',', ';', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            _startupExitCodeListTextBox.Focus();

            if (parts.Length == 0)
            {
                MessageBox.Show("Missing startup exit code");
                return;
            }

            var simulatedExitCodes = new List<string>();
            foreach (var part in parts)
            {
                // Each entry is rewritten through ExitCode.ToString, so the stored form is what
                // ExitCode prints, not the text as typed.
                if (ExitCode.TryParse(part, out var exitCode))
                {
                    simulatedExitCodes.Add(exitCode.ToString());
                }
                else
                {
                    // The first invalid entry stops processing. Nothing is stored and the dialog
                    // stays open.
                    MessageBox.Show($"'{part}' is not a valid instrument exit code, expecting format: #:#:# or #:#");
                    return;
                }
            }
            _simulatedExitCodeList = string.Join(",", simulatedExitCodes);
            // Updates the setting, so a later dialog opens with this list.
            Properties.Settings.Default.StartupExitCodeList = _simulatedExitCodeList;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
