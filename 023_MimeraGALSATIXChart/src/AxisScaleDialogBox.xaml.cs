/*
 * Lets the user view and set the scale of each of the up to four sides (bottom, top, left, right)
 * of the first Cartesian axes set in the chart container. The constructor captures that set, and
 * UpdateDialogBox fills the controls from it. On OK, ButtonClick checks each manually scaled side
 * through CheckValidAxisMinMaxRead. Only when every checked side passes does it push the settings
 * through UpdateAxis, close the dialog and ask the drawing handler to redraw. A chart with no axes
 * leaves chartAxes null, so nothing is filled and OK only closes the dialog.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Mimera.GALSATIX.Chart.ExceptionAndResources;
using Mimera.GALSATIX.Chart.Utility;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Interaction logic for AxisScaleDialogBox.xaml
    /// </summary>
    public partial class AxisScaleDialogBox
    {
        //Chart Axes
        private readonly IRectangularCartesianAxes chartAxes;
        //DrawingHandler
        private readonly IUIDrawingHandlerInternal drawingHandler;

        /// <summary>
        /// AxisScaleDialogBox
        /// </summary>
        /// <param name="dh">UI Drawing Handler</param>
        internal AxisScaleDialogBox(IUIDrawingHandlerInternal dh)
        {
            InitializeComponent();
            // chartAxes stays null when the container holds no Cartesian axes; UpdateDialogBox and
            // the OK path both check for that case before touching it.
            if (dh.ChartContainer.CartesianAxes.Count > 0)
            {
                chartAxes = dh.ChartContainer.CartesianAxes[0];
            }
            // drawingHandler must be assigned before UpdateDialogBox runs, because that method
            // reads the container through it to decide whether to fill anything.
            drawingHandler = dh;
            UpdateDialogBox();
        }

        /// <summary>
        /// Method to update the dialog box on the basis of chart axes information.
        /// </summary>
        private void UpdateDialogBox()
        {
            // Guards every later dereference of chartAxes, which is null exactly when this count
            // was zero in the constructor.
            if (drawingHandler.ChartContainer.CartesianAxes.Count == 0)
            {
                return;
            }

            // A side's group is shown and filled only when that axis exists. The range is
            // formatted in the current culture, the same culture CheckValidAxisMinMaxRead parses
            // with, so the text can be read back.
            if (chartAxes.BottomAxis != null)
            {
                _bottomXScale.Visibility = Visibility.Visible;
                _checkBoxXAuto.IsChecked = chartAxes.BottomAxis.AutoScale;
                _textBoxMinimumXValue.Text = chartAxes.BottomAxis.GetAxisMinMax().MinimumValue.ToString(CultureInfo.CurrentCulture);
                _textBoxMaximumXValue.Text = chartAxes.BottomAxis.GetAxisMinMax().MaximumValue.ToString(CultureInfo.CurrentCulture);
            }

            if (chartAxes.TopAxis != null)
            {
                _topXScale.Visibility = Visibility.Visible;
                _checkBoxTopXAuto.IsChecked = chartAxes.TopAxis.AutoScale;
                _textBoxMinimumTopXValue.Text = chartAxes.TopAxis.GetAxisMinMax().MinimumValue.ToString(CultureInfo.CurrentCulture);
                _textBoxMaximumTopXValue.Text = chartAxes.TopAxis.GetAxisMinMax().MaximumValue.ToString(CultureInfo.CurrentCulture);
            }

            if (chartAxes.RightAxis != null)
            {
                _rightYScale.Visibility = Visibility.Visible;
                _checkBoxRightYAuto.IsChecked = chartAxes.RightAxis.AutoScale;
                _textBoxMinimumRightYValue.Text = chartAxes.RightAxis.GetAxisMinMax().MinimumValue.ToString(CultureInfo.CurrentCulture);
                _textBoxMaximumRightYValue.Text = chartAxes.RightAxis.GetAxisMinMax().MaximumValue.ToString(CultureInfo.CurrentCulture);
            }

            if (chartAxes.LeftAxis != null)
            {
                _leftYScale.Visibility = Visibility.Visible;
                _checkBoxYAuto.IsChecked = chartAxes.LeftAxis.AutoScale;
                _textBoxMinimumYValue.Text = chartAxes.LeftAxis.GetAxisMinMax().MinimumValue.ToString(CultureInfo.CurrentCulture);
                _textBoxMaximumYValue.Text = chartAxes.LeftAxis.GetAxisMinMax().MaximumValue.ToString(CultureInfo.CurrentCulture);
            }

            // If bottom and left are both missing, or top and right are both missing, the shown
            // groups are placed in a single row of the uniform grid.
            if (((chartAxes.BottomAxis == null) && (chartAxes.LeftAxis == null)) || ((chartAxes.TopAxis == null) && (chartAxes.RightAxis == null)))
            {
                _parentUniformGrid.Rows = 1;
            }
        }

        /// <summary>
        /// Method to check the validity of the minimum or maximum axis value.
        /// </summary>
        /// <param name="minValue">Minimum value</param>
        /// <param name="maxValue">Maximum value</param>
        /// <param name="axis">Axis information instance.</param>
        /// <param name="axisMinMax">PointMinMax instance.</param>
        /// <returns>True if the value is valid, otherwise false</returns>
        private bool CheckValidAxisMinMaxRead(string minValue, string maxValue, AxisInformation axis, ref PointMinMax axisMinMax)
        {
            bool isValid = false;
            bool convertedToDouble = true;
            try
            {
                // Both texts are parsed with the current culture. For example, under a culture
                // that uses a comma as the decimal separator, "1,5" and "10" give a minimum of 1.5
                // and a maximum of 10, while "abc" raises FormatException and shows "Numerical
                // Value Expected".
                axisMinMax = new PointMinMax(Convert.ToDouble(minValue, CultureInfo.CurrentCulture), Convert.ToDouble(maxValue, CultureInfo.CurrentCulture));
            }
            catch (FormatException)
            {
                convertedToDouble = false;
                MessageBox.Show("Numerical Value Expected");
            }
            catch (OverflowException)
            {
                convertedToDouble = false;
                MessageBox.Show("Value out of Range");
            }
            // Validation runs only after both texts have parsed. A null axis returns false, and so
            // does a ChartControlException from ValidateAxisMinMax, whose message is shown. The
            // ref value keeps the parsed pair even when validation fails.
            if (convertedToDouble)
            {
                try
                {
                    if (axis != null)
                    {
                        isValid = axis.ValidateAxisMinMax(axisMinMax);

                    }
                }
                catch (ChartControlException chartControlException)
                {
                    MessageBox.Show(chartControlException.Message);
                }
            }
            return isValid;
        }

        /// <summary>
        /// Update the axis after OK button is clicked.
        /// </summary>
        /// <param name="oldAxis">Old axis</param>
        /// <param name="newAxis">New axis</param>
        /// <param name="axisMinMax">Point Min Max</param>
        /// <param name="isAxisAutoChecked">Is auto scale property checked</param>
        /// <param name="minValue">minimum value</param>
        private void UpdateAxis(AxisInformation oldAxis, AxisInformation newAxis, PointMinMax axisMinMax,
            bool isAxisAutoChecked, string minValue)
        {
            // oldAxis is the live axis and newAxis only signals the wanted scale type. When the
            // types differ, a replacement built from the old axis is registered; otherwise the old
            // axis is edited in place. A null on either side makes the call do nothing.
            bool scaleTypeChanged = false;
            if (oldAxis != null && newAxis != null)
            {
                LinearAxis linearAxis = oldAxis as LinearAxis;
                LogAxis logAxis = oldAxis as LogAxis;
                if (linearAxis != null)
                {
                    // ButtonClick always passes a LinearAxis as newAxis, so with that caller a
                    // type change is detected only when the old axis is a LogAxis.
                    if (newAxis is LogAxis)
                    {
                        newAxis = new LogAxis(linearAxis);
                        scaleTypeChanged = true;
                    }
                }
                else if (logAxis != null)
                {
                    if (newAxis is LinearAxis)
                    {
                        newAxis = new LinearAxis(logAxis);
                        scaleTypeChanged = true;
                    }
                }

                if (scaleTypeChanged)
                {
                    // The replacement is added to the controller before AutoScale and the range
                    // are set on it; the old axis is left unchanged on this path.
                    drawingHandler.ChartAxesController.Add(newAxis);
                    newAxis.AutoScale = isAxisAutoChecked;
                    if (!newAxis.AutoScale)
                    {
                        LinearAxis linearAxeX = newAxis as LinearAxis;
                        if (linearAxeX != null)
                        {
                            // Decimal precision is derived from the minimum text alone; the
                            // maximum text has no effect on it.
                            linearAxeX.ManualDecimalPrecession = GeneralUtility.GetNumberOfDigitAfterDecimal(minValue);
                        }
                        newAxis.SetAxisMinMax(axisMinMax);
                    }
                }
                else
                {
                    // Same rule as the replacement path: AutoScale follows the check box, and only
                    // a manual scale receives the typed range.
                    oldAxis.AutoScale = isAxisAutoChecked;
                    if (!oldAxis.AutoScale)
                    {
                        if (linearAxis != null)
                        {
                            linearAxis.ManualDecimalPrecession = GeneralUtility.GetNumberOfDigitAfterDecimal(minValue);
                        }
                        oldAxis.SetAxisMinMax(axisMinMax);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the click event raised by the buttons
        /// </summary>
        /// <param name="sender">An instance of object that raised the event</param>
        /// <param name="args">Args for the event</param>
        private void ButtonClick(object sender, RoutedEventArgs args)
        {
            if (sender is Button)
            {
                // Marking the event handled stops the click from routing further up the tree.
                args.Handled = true;
                // valueWrong starts true and stays true only while each validated side passes.
                // After the first failure the remaining sides are skipped and nothing is applied,
                // so the dialog stays open with the error message already shown.
                bool valueWrong = true;
                if (Equals(args.OriginalSource as Button, _buttonOk))
                {
                    // With no axes there is nothing to validate or update.
                    if (chartAxes == null)
                    {
                        Close();
                        return;
                    }
                    PointMinMax yAxisMinMax = new PointMinMax();
                    PointMinMax yAxisMinMaxR = new PointMinMax();
                    PointMinMax xAxisMinMax = new PointMinMax();
                    PointMinMax xAxisMinMaxT = new PointMinMax();

                    // Fresh LinearAxis objects carrying the live axes' unit names serve both as
                    // validation targets and as the newAxis argument of UpdateAxis. They stay null
                    // for absent sides, which makes UpdateAxis skip those sides.
                    AxisInformation bottomXAxisWithMinMax = null;
                    AxisInformation leftYAxisWithMinMax = null;
                    AxisInformation rightYAxisWithMinMax = null;
                    AxisInformation topXAxisWithMinMax = null;
                    if (chartAxes.BottomAxis != null)
                    {
                        bottomXAxisWithMinMax = new LinearAxis(chartAxes.BottomAxis.UnitName, AxisType.X);
                    }
                    if (chartAxes.LeftAxis != null)
                    {
                        leftYAxisWithMinMax = new LinearAxis(chartAxes.LeftAxis.UnitName, AxisType.Y);
                    }
                    if (chartAxes.RightAxis != null)
                    {
                        rightYAxisWithMinMax = new LinearAxis(chartAxes.RightAxis.UnitName, AxisType.Y);
                    }
                    if (chartAxes.TopAxis != null)
                    {
                        topXAxisWithMinMax = new LinearAxis(chartAxes.TopAxis.UnitName, AxisType.X);
                    }

                    // A side is validated only when it exists and its auto check box is unchecked.
                    // Auto-scaled sides keep their default PointMinMax, which UpdateAxis does not
                    // apply because AutoScale is true.
                    if ((chartAxes.BottomAxis != null) && _checkBoxXAuto.IsChecked == false)
                    {
                        valueWrong = CheckValidAxisMinMaxRead(_textBoxMinimumXValue.Text, _textBoxMaximumXValue.Text, bottomXAxisWithMinMax, ref xAxisMinMax);
                    }

                    if ((chartAxes.LeftAxis != null) && (valueWrong) && _checkBoxYAuto.IsChecked == false)
                    {
                        valueWrong = CheckValidAxisMinMaxRead(_textBoxMinimumYValue.Text, _textBoxMaximumYValue.Text, leftYAxisWithMinMax, ref yAxisMinMax);
                    }

                    if ((chartAxes.RightAxis != null) && (valueWrong) && _checkBoxRightYAuto.IsChecked == false)
                    {
                        valueWrong = CheckValidAxisMinMaxRead(_textBoxMinimumRightYValue.Text, _textBoxMaximumRightYValue.Text, rightYAxisWithMinMax, ref yAxisMinMaxR);
                    }

                    if ((chartAxes.TopAxis != null) && (valueWrong) && _checkBoxTopXAuto.IsChecked == false)
                    {
                        valueWrong = CheckValidAxisMinMaxRead(_textBoxMinimumTopXValue.Text, _textBoxMaximumTopXValue.Text, topXAxisWithMinMax, ref xAxisMinMaxT);
                    }

                    if (valueWrong)
                    {
                        // Applied in the order bottom, top, right, left; each call does nothing
                        // for a missing side.
                        UpdateAxis(chartAxes.BottomAxis, bottomXAxisWithMinMax, xAxisMinMax, (bool)_checkBoxXAuto.IsChecked, _textBoxMinimumXValue.Text);
                        UpdateAxis(chartAxes.TopAxis, topXAxisWithMinMax, xAxisMinMaxT, (bool)_checkBoxTopXAuto.IsChecked, _textBoxMinimumTopXValue.Text);
                        UpdateAxis(chartAxes.RightAxis, rightYAxisWithMinMax, yAxisMinMaxR, (bool)_checkBoxRightYAuto.IsChecked, _textBoxMinimumRightYValue.Text);
                        UpdateAxis(chartAxes.LeftAxis, leftYAxisWithMinMax, yAxisMinMax, (bool)_checkBoxYAuto.IsChecked, _textBoxMinimumYValue.Text);

                        // The dialog closes first, and the chart is then redrawn with the updated
                        // axes.
                        Close();
                        drawingHandler.Redraw();
                    }
                }
                else if (Equals(args.OriginalSource as Button, _buttonCancel))
                {
                    // Cancel discards every edit; no axis is changed before OK succeeds.
                    Close();
                }
            }
        }
    }
}
