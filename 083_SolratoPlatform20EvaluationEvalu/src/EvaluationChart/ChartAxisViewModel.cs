using System.Globalization;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart
{
    /// <summary>
    /// The view model for a chart axis.
    /// </summary>
    public class ChartAxisViewModel : PropertyChangedNotifier, IChartAxis
    {
        /// <summary>
        /// A new axis starts visible, auto-scaled over 0 to 100, linear, without grid lines, with
        /// empty caption and unit.
        /// </summary>
        private bool _visible = true;
        private string _text = "";
        private string _unit = "";
        /// <summary>
        /// The default labels allow fractional ticks and format with the culture current when the
        /// axis is created, not when it is drawn.
        /// </summary>
        private IMajorTickLabelProvider _tickLabelProvider = new EvaluationChartLabelProvider(false, CultureInfo.CurrentCulture);
        private bool _autoScale = true;
        /// <summary>
        /// CurrentMinMax follows the drawn range; ManualMinMax stays null until SetManualMinMax is
        /// called.
        /// </summary>
        private Range _currentMinMax = new MinMaxRange(0, 100);
        private bool _majorGridLines;
        private bool _minorGridLines;
        private bool _logarithmic;

        /// <summary>
        /// Determines whether the axis will be shown or hidden.
        /// </summary>        
        public bool Visible
        {
            get { return _visible; }
            set { SetAndRaise(value, () => Visible, ref _visible); }
        }

        /// <summary>
        /// The axis caption text.
        /// </summary>        
        public string Text
        {
            get { return _text; }
            set { SetAndRaise(value, () => Text, ref _text); }
        }

        /// <summary>
        /// The caption unit.
        /// </summary>        
        public string Unit
        {
            get { return _unit; }
            set { SetAndRaise(value, () => Unit, ref _unit); }
        }

        /// <summary>
        /// Provides the text for the axis tick lables.
        /// </summary>
        public IMajorTickLabelProvider MajorTickLabelProvider
        {
            get { return _tickLabelProvider; }
            set { SetAndRaise(value, () => MajorTickLabelProvider, ref _tickLabelProvider); }
        }

        /// <summary>
        /// Whether major grid lines should be shown.
        /// </summary>
        public bool IsMajorGridLinesShown
        {
            get { return _majorGridLines; }
            set { SetAndRaise(value, () => IsMajorGridLinesShown, ref _majorGridLines); }
        }

        /// <summary>
        /// Whether minor grid lines should be shown.
        /// </summary>
        public bool IsMinorGridLinesShown
        {
            get { return _minorGridLines; }
            set { SetAndRaise(value, () => IsMinorGridLinesShown, ref _minorGridLines); }
        }

        /// <summary>
        /// Whether logarithmic scaling should be shown.
        /// </summary>
        public bool IsLogarithmic
        {
            get { return _logarithmic; }
            set { SetAndRaise(value, () => IsLogarithmic, ref _logarithmic); }
        }

        /// <summary>
        /// Whether to automatically scale chart.
        /// </summary>
        public bool IsAutoScale
        {
            get { return _autoScale; }
            set { SetAndRaise(value, () => IsAutoScale, ref _autoScale); }
        }

        /// <summary>
        /// Current range of the chart. Not for referencing, see <see cref="ManualMinMax"/> instead.
        /// </summary>
        public Range CurrentMinMax
        {
            get { return _currentMinMax; }
            set { SetAndRaise(value, () => CurrentMinMax, ref _currentMinMax); }
        }

        /// <summary>
        /// The user-defined range of the chart.
        /// </summary>
        public Range ManualMinMax { get; private set; }

        /// <summary>
        /// Sets the minimum and maximum for the manual axis range.
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        public void SetManualMinMax(double min, double max)
        {
            // A new range object is always created and the change is always raised, even when min
            // and max are unchanged; min is not checked against max.
            ManualMinMax = new MinMaxRange(min, max);
            RaisePropertyChanged(() => ManualMinMax);
        }
    }
}
