/*
 * Lets the user pick a remaining standby time from fixed presets and asks the simulator to
 * simulate it. DoModal shows the dialog and, only when it closes with OK, passes the chosen
 * TimeSpan to the manager. Errors other than a lost connection, and any exception, are shown in a
 * message box. A static field keeps the last chosen preset, so each new dialog opens on it.
 */
#nullable enable
using System;
using System.Windows.Forms;
using Solrato.InstrumentCommunication;

namespace InstrumentSimulator
{
    public partial class SimulateStandbyTimeDialog : Form
    {
        // this dialog window is display over and over so remember last choice
        private static int LastSelectedIndex = 10;

        /// <summary>
        /// Cancel or closing the window returns with no action. Connection-lost errors are not
        /// reported.
        /// </summary>
        internal static async System.Threading.Tasks.Task DoModal(IWin32Window parent, SimulatorManager useSimulator)
        {
            try
            {
                var dialog = new SimulateStandbyTimeDialog();
                if (dialog.ShowDialog(parent) != DialogResult.OK) return;

                // _standbyTime is read after ShowDialog returns, by which time _okButton_Click has
                // set it.
                var exitCode = await useSimulator.SimulateRemainingStandbyTime(dialog._standbyTime);
                if (exitCode.IsError && !exitCode.IsConnectionLost)
                    MessageBox.Show(parent, exitCode.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(parent, ex.Message);
            }
        }

        /// <summary>
        /// Assigned only in _okButton_Click and read only after the dialog closed with OK.
        /// </summary>
        private TimeSpan _standbyTime;

        public SimulateStandbyTimeDialog()
        {
            InitializeComponent();
            // Fourteen presets in ascending order. LastSelectedIndex indexes this list, so its
            // starting value 10 selects "24 hours and 1 minute" (0 is 1 minute, 9 is 24 hours).
            _standbyTimeComboBox.Items.AddRange(new StandbyTimeItem[]
            {
                new StandbyTimeItem("1 minute", TimeSpan.FromMinutes(1.0)),
                new StandbyTimeItem("2 minutes", TimeSpan.FromMinutes(2.0)),
                new StandbyTimeItem("5 minutes", TimeSpan.FromMinutes(5.0)),
                new StandbyTimeItem("10 minutes", TimeSpan.FromMinutes(10.0)),
                new StandbyTimeItem("30 minutes", TimeSpan.FromMinutes(30.0)),
                new StandbyTimeItem("1 hour", TimeSpan.FromHours(1.0)),
                new StandbyTimeItem("2 hours", TimeSpan.FromHours(2.0)),
                new StandbyTimeItem("12 hours", TimeSpan.FromHours(12.0)),
                new StandbyTimeItem("23 hours and 59 minutes", TimeSpan.FromMinutes(24.0 * 60 - 1.0)),
                new StandbyTimeItem("24 hours", TimeSpan.FromHours(24.0)),
                new StandbyTimeItem("24 hours and 1 minute", TimeSpan.FromMinutes(24.0 * 60 + 1.0)),
                new StandbyTimeItem("2 days", TimeSpan.FromDays(2.0)),
                new StandbyTimeItem("5 days", TimeSpan.FromDays(5)),
                new StandbyTimeItem("7 days", TimeSpan.FromDays(7))
            });
            // Adding, removing or reordering presets changes which entry a remembered index points
            // to. The index must also stay below the item count.
            _standbyTimeComboBox.SelectedIndex = LastSelectedIndex;
        }

        private void SimulateStandbyTimeDialog_Load(object sender, EventArgs e)
        {

        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            // Stored in the static field so that the next dialog instance opens on the same
            // preset.
            LastSelectedIndex = _standbyTimeComboBox.SelectedIndex;
            var item = _standbyTimeComboBox.SelectedItem as StandbyTimeItem;
            // Falls back to one minute when no StandbyTimeItem is selected.
            _standbyTime = item?.Time ?? TimeSpan.FromMinutes(1.0);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
