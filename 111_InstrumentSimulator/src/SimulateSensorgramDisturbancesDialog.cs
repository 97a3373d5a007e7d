/*
 * Lets the user view and change the simulator's sensorgram noise and drift. DoModal fills the two
 * text boxes from the manager's current status and then shows the dialog. Both OK and Apply go
 * through ApplySettings, which checks both values, sends them to the manager, and closes the
 * dialog only for OK.
 */
#nullable enable
using System;
using System.Globalization;
using System.Windows.Forms;
using Solrato.InstrumentCommunication;
using InstrumentSimulator.Model;

namespace InstrumentSimulator
{
    internal partial class SimulateSensorgramDisturbancesDialog : Form
    {
        /// <summary>
        /// Assigned only in DoModal, after construction. ApplySettings depends on it being set.
        /// </summary>
        private SimulatorManager _simulatorManager;

        public static DialogResult DoModal(IWin32Window parent, SimulatorManager simulatorManager)
        {
            var dialog = new SimulateSensorgramDisturbancesDialog();
            var model = simulatorManager.Model.Status;
            dialog._simulatorManager = simulatorManager;
            // Both values are formatted with the current culture, the same one ApplySettings
            // parses with, so they read back unchanged. Under a comma-decimal culture, 0.5 shows
            // as "0,5".
            dialog._noiseTextBox.Text = string.Format(NumberFormatInfo.CurrentInfo, "{0}", model.SimulatorSensorgramNoise);
            dialog._driftTextBox.Text = string.Format(NumberFormatInfo.CurrentInfo, "{0}", model.SimulatorSensorgramDrift);
            return dialog.ShowDialog(parent);
        }

        public SimulateSensorgramDisturbancesDialog()
        {
            InitializeComponent();
        }

        private async System.Threading.Tasks.Task ApplySettings(bool close)
        {
            // Unparsable text, or noise outside 0 to 100 inclusive, is rejected.
            // NumberStyles.Float also accepts a sign and an exponent, so "1e1" parses as 10 and
            // passes.
            if (!double.TryParse(_noiseTextBox.Text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out var noise) || noise < 0.0 || noise > 100.0)
            {
                MessageBox.Show(this, "Invalid noise level. Valid range: 0.0 - 100.0", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Highlights the entry, up to 100 characters, and moves focus back so the user can
                // retype it.
                _noiseTextBox.Select(0, 100);
                _noiseTextBox.Focus();
                return;
            }

            // Drift is checked only once noise has passed. Its range is -10 to 10 inclusive, so
            // negative drift is allowed.
            if (!double.TryParse(_driftTextBox.Text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out var drift) || drift < -10.0 || drift > 10.0)
            {
                MessageBox.Show(this, "Invalid drift level. Valid range: -10.0 - 10.0", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                _driftTextBox.Select(0, 100);
                _driftTextBox.Focus();
                return;
            }

            // Both values are sent in one call. On error the dialog stays open with the typed
            // values kept.
            var exitCode = await _simulatorManager.SetSensorgramDisturbances(noise, drift);
            if (exitCode.IsError)
            {
                MessageBox.Show(this, string.Format("Error: {0}", exitCode), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Apply leaves the dialog open for further changes. OK sets DialogResult so that
            // DoModal returns OK.
            if (close)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private async void _okButton_Click(object sender, EventArgs e)
        {
            await ApplySettings(true);
        }

        private async void _applyButton_Click(object sender, EventArgs e)
        {
            await ApplySettings(false);
        }
    }
}
