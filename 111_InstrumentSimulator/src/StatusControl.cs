/*
 * Fills the status labels from a StatusModel: null strings become empty, a temperature turns red
 * when it is not stable, and the spinner is visible only while standby runs.
 */
using System.Drawing;
using System.Windows.Forms;
using InstrumentSimulator.Model;

namespace InstrumentSimulator
{
    /// <summary>
    /// User control that shows instrument status.
    /// </summary>
    public partial class StatusControl : UserControl
    {
        public void UpdateUI(StatusModel model)
        {
            _standbyStateLabel.Text = model.StandbyState ?? "";
            // While standby runs, the time label shows the remaining time, otherwise the hold
            // time; either one falls back to empty when null.
            _standbyTimeLabel.Text = model.IsStandbyRunning ? (model.StandbyRemainingTime??"") : (model.StandbyHoldTime ?? "");
            _tempLabel.Text = model.Temp ?? "";
            _tempLabel.ForeColor = model.TempStable ? Color.Black : Color.Red;
            _tempTargetLabel.Text = model.TempTarget ?? "";
            _tempTrayLabel.Text = model.TempTray ?? "";
            _tempTrayLabel.ForeColor = model.TempTrayStable ? Color.Black : Color.Red;
            _tempTrayTargetLabel.Text = model.TempTrayTarget ?? "";
            _standbySpinner.Visible = model.IsStandbyRunning;
        }

        public StatusControl()
        {
            InitializeComponent();
        }
    }
}
