/*
 * Loads a Settings object into this pixel-chart panel and writes it back. Init copies the
 * single/multiple selection mode and up to six pixel selections into the six interval controls,
 * and Save rebuilds the selection list from them. Verify and VerifyIntervals check those controls
 * only in multiple-pixel mode. Changing the single-pixel radio button enables or disables the
 * multiple-pixel group.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using Microsoft.VisualBasic.CompilerServices;

#pragma warning disable CA2213 // Dispose method does not call Dispose on member fields

namespace DipCheck
{
    public partial class PixelChartUserControl : UserControl
    {

        /// <summary>
        /// The order matches controls 1 to 6, so selection index i is shown in control i.
        /// </summary>
        private NumericalIntervalControl[] _numericalControls;

        public PixelChartUserControl()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // This must come after InitializeComponent, because the control properties are null
            // until it has run.
            _numericalControls = new[] { NumericalIntervalControl1, NumericalIntervalControl2, NumericalIntervalControl3, NumericalIntervalControl4, NumericalIntervalControl5, NumericalIntervalControl6 };
        }

        [CLSCompliant(false)]
        public void Init(Settings dipSettings)
        {

            try
            {

                // Setting Checked here can raise CheckedChanged, which also updates whether the
                // multiple-pixel group is enabled.
                _singlePixelRadioButton.Checked = dipSettings.SinglePixelSelection;
                _multiplePixelsRadioButton.Checked = !dipSettings.SinglePixelSelection;

                int index = 0;
                foreach (var curveSelection in dipSettings.PixelSelections)
                {
                    // Selections after the sixth are not shown. Because Save clears the list, they
                    // are lost on the next save.
                    if (index >= _numericalControls.Length)
                        break;

                    _numericalControls[index].Init(curveSelection.Averaged, curveSelection.Lower, curveSelection.Upper, 1, dipSettings.Pixels);
                    ++index;
                }

                // Controls without a stored selection are initialised with only the 1 and
                // pixel-count arguments.
                while (index < _numericalControls.Length) // Remaining controls if there were less controls in the dataset
                {
                    _numericalControls[index].Init(1, dipSettings.Pixels);
                    ++index;
                }
            }
            catch (Exception ex)
            {
                // The error is shown and then swallowed, so the controls already initialised keep
                // their new values.
                ProjectData.SetProjectError(ex);
                var err = ex;
                ExceptionMessage.Show(err);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }
        }

        [CLSCompliant(false)]
        public void Save(Settings dipSettings)
        {
            try
            {

                // Selections are saved even in single-pixel mode.
                dipSettings.SinglePixelSelection = _singlePixelRadioButton.Checked;
                if (dipSettings.PixelSelections.Any())
                    dipSettings.PixelSelectionsChanged = true;
                dipSettings.PixelSelections.Clear();



                // Only entries that pass Verify() are saved, so blanks and invalid ones are
                // dropped and the list keeps their order. The list is cleared first, so the
                // changed flag is set if it held entries or if at least one entry is saved.
                foreach (var ncInterval in _numericalControls)
                {
                    if (ncInterval.Verify())
                    {
                        var curveSelection = new CurveSelection();
                        curveSelection.Averaged = ncInterval.IsInterval;
                        curveSelection.Lower = ncInterval.Lower;
                        curveSelection.Upper = ncInterval.Upper;
                        // The colour is chosen by the lower pixel, with a minimum of 1. For
                        // example, a Lower of 0 uses GetColor(1).
                        curveSelection.Color = Global.GetColor(Math.Max(1, ncInterval.Lower));
                        dipSettings.PixelSelections.Add(curveSelection);
                        dipSettings.PixelSelectionsChanged = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var err = ex;
                ExceptionMessage.Show(err);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }
        }

        public bool Verify()
        {
            bool verified = true;
            if (_multiplePixelsRadioButton.Checked)
            {
                foreach (var ncInterval in _numericalControls)
                {
                    // The non-short-circuit | calls Verify on every control. A control passes if
                    // it is empty or valid, so an all-empty set of controls still returns true.
                    verified &= ncInterval.IsEmpty() | ncInterval.Verify();
                }
            }
            return verified;
        }

        public bool VerifyIntervals()
        {
            bool verified = true;
            if (_multiplePixelsRadioButton.Checked)
            {
                foreach (var ncInterval in _numericalControls)
                {
                    // This passes only when every non-empty control holds a single pixel. Any
                    // interval makes the result false, while single-pixel mode always returns
                    // true.
                    verified &= ncInterval.IsEmpty() || !ncInterval.IsInterval;
                }
            }
            return verified;
        }

        private void _singlePixelRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // The selection group can be edited only while the single-pixel option is unchecked.
            _multiplePixelsGroupBox.Enabled = !_singlePixelRadioButton.Checked;

        }
    }
}
