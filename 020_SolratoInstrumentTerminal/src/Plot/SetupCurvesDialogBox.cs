/*
 * Modal dialog that lets the user choose what to plot and turns that choice into an instrument
 * command script, which DoModal returns. _okButtom_Click builds the script for the checked radio
 * button. Static fields remember the choice and the delta time for the next dialog in the same
 * process. Custom command text is stored in application settings.
 */
using System;
using System.Windows.Forms;
using System.Text;
using Solrato.InstrumentTerminal.Properties;
using System.Globalization;

namespace Solrato.InstrumentTerminal.Plot
{
	public partial class SetupCurvesDialogBox : Form
	{
		private enum SelectedCurves
		{
			ActiveDips = 0,
			UncorrectedDips,
			Sensoprgrams,
			EntireDetector,
			CustomCurves
		}

		/// <summary>
		/// Static, so these values carry over between dialog instances; they are written only in
		/// _okButtom_Click.
		/// </summary>
		private static String _lastDeltaTime_st = "1";
		private static SelectedCurves _lastSelectedRadioButton_st = SelectedCurves.ActiveDips;
		private String _selectedCurveCommands = "";

		public SetupCurvesDialogBox ()
		{
			InitializeComponent();
			_customTextBox.Text = Settings.Default.CustomCurves;
			_deltaTimeComboBox.Items.AddRange (new string [] { "1", "0.1", "0.025" });
			_deltaTimeComboBox.Text = _lastDeltaTime_st;
			// Setting the remembered button to true raises CheckedChanged, which runs UpdateUI so
			// the enabled states match the choice.
			_activeDipsRadioButton.Checked = _lastSelectedRadioButton_st == SelectedCurves.ActiveDips;
			_uncorrecterdRadioButton.Checked = _lastSelectedRadioButton_st == SelectedCurves.UncorrectedDips;
			_entireDetectorRadioButton.Checked = _lastSelectedRadioButton_st == SelectedCurves.EntireDetector;
			_sensorgramsRadioButton.Checked = _lastSelectedRadioButton_st == SelectedCurves.Sensoprgrams;
			_customRadioButton.Checked = _lastSelectedRadioButton_st == SelectedCurves.CustomCurves;
		}

		/// <summary>
		/// Returns an empty string when the dialog is not closed with OK.
		/// </summary>
		public static String DoModal (Form parent)
		{
			using (SetupCurvesDialogBox form = new SetupCurvesDialogBox ()) {
				if (form.ShowDialog (parent) != DialogResult.OK) {
					return "";
				} else {
					return form._selectedCurveCommands;
				}
			}
		}

		private void UpdateUI ()
		{
			_deltaTimeLabel.Enabled = _sensorgramsRadioButton.Checked;
			_deltaTimeComboBox.Enabled = _sensorgramsRadioButton.Checked;
			_customTextBox.Enabled = _customRadioButton.Checked;
			_customHint1Label.Enabled = _customRadioButton.Checked;
			_customHint2Label.Enabled = _customRadioButton.Checked;
			// With custom commands selected, Enter does not trigger OK and the button does not
			// close the dialog by itself, so _okButtom_Click can keep the dialog open when no
			// command was entered.
			if (_customRadioButton.Checked) {
				AcceptButton = null;
				_okButton.DialogResult = DialogResult.None;
			} else {
				AcceptButton = _okButton;
				_okButton.DialogResult = DialogResult.OK;
			}
		}

		private void RadioButton_CheckedChanged (object sender, EventArgs e)
		{
			UpdateUI ();
		}

		private void _cancelButton_Click (object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void _okButtom_Click (object sender, EventArgs e)
		{
			if (_activeDipsRadioButton.Checked) {
				_selectedCurveCommands = "rawdata m -n";
				_lastSelectedRadioButton_st = SelectedCurves.ActiveDips;
			} else if (_uncorrecterdRadioButton.Checked) {
				_selectedCurveCommands = "rawdata m -u -n";
				_lastSelectedRadioButton_st = SelectedCurves.UncorrectedDips;
			} else if (_entireDetectorRadioButton.Checked) {
				_selectedCurveCommands = "sequence -q DetectorSnapshot.seq";
				_lastSelectedRadioButton_st = SelectedCurves.EntireDetector;
			} else if (_sensorgramsRadioButton.Checked) {
				double deltaTime;
				// Parsed with the invariant culture, so '.' is the decimal point.
				if (! Double.TryParse (_deltaTimeComboBox.Text, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out deltaTime)) {
					MessageBox.Show (this, "Invalid delta time selected");
					_deltaTimeComboBox.Focus ();
					return;
				}
				_lastDeltaTime_st = _deltaTimeComboBox.Text;
				_lastSelectedRadioButton_st = SelectedCurves.Sensoprgrams;
				// Seconds are converted to whole milliseconds by truncation: "1" gives
				// "newcycle\nsweep m -d1000".
				_selectedCurveCommands = "newcycle\nsweep m -d" + ((int)(deltaTime * 1000.0)).ToString (NumberFormatInfo.InvariantInfo);
			} else if (_customRadioButton.Checked) {
				_lastSelectedRadioButton_st = SelectedCurves.CustomCurves;
				StringBuilder sb = new StringBuilder ();
				// Each non-blank line is trimmed and appended to the temp sequence file. Lines not
				// starting with ';' also get " -s -r%r", so "foo" becomes "AppendFile
				// %temp%btCurve.seq foo -s -r%r".
				foreach (string curve in _customTextBox.Lines) {
					if (string.IsNullOrWhiteSpace (curve)) {
						continue;
					}
					String fullCurve = curve.Trim ();
					StringBuilder a = new StringBuilder ("AppendFile ");
					a.Append (@"%temp%btCurve.seq");
					a.Append (" ");
					a.Append (fullCurve);
					if (! fullCurve.StartsWith (";")) {
						a.Append (" -s -r%r");
					}
					a.Append ("\n");
					sb.Append (a);
				}
				if (sb.Length == 0) {
					MessageBox.Show (this, "No curve command(s) given");
					_customTextBox.Focus ();
					return;
				}
				// Clear any old
				sb.Insert (0, "AppendFile %temp%btCurve.seq newcycle\n");
				// Both inserts are at index 0, so the script begins with the delete, then the
				// newcycle line, then the curve lines, and ends by running the sequence.
				sb.Insert (0, @"del -i -f %temp%btCurve.seq" + "\n");
				sb.Append (@"sequence -q %temp%btCurve.seq");
				_selectedCurveCommands = sb.ToString ();
				// The settings are saved only after a non-empty custom script has been built.
				Settings.Default.CustomCurves = _customTextBox.Text;
				Settings.Default.Save ();
			}
			DialogResult = DialogResult.OK;
		}
	}
}
