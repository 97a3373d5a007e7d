/*
 * A chart point that pairs a position with a brush, shape, label and optional curve. It is always
 * selectable and visible, and its tooltip text is produced on demand by a delegate.
 */
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class PointViewModel : PropertyChangedNotifier, IChartPoint
    {
        private readonly TooltipCreator _tooltipCreator;

        public Point Point { get; }
        public bool IsSelectable => true;
        public bool Visible => true;
        /// <summary>
        /// The delegate runs on every read, so the text is built only when asked for and reflects
        /// the data at that moment.
        /// </summary>
        public string Tooltip => _tooltipCreator();
        public Brush Color { get; }
        public ChartPointShape Shape { get; }
        public IChartLabel Label { get; }
        /// <summary>
        /// May be null, so code using the curve must check it first.
        /// </summary>
        [CanBeNull]
        public ICurveModel Curve { get; }

        /// <summary>
        /// Shorthand for a point with no label and a tooltip creator that returns null.
        /// </summary>
        public PointViewModel(
            ICurveModel curve, Point point,
            ChartColor color, ChartPointShape shape)
            : this(curve, point, color, shape, NoLabel.NoLabelInstance, () => null)
        {
        }

        public PointViewModel(
            ICurveModel curve, Point point,
            ChartColor color, ChartPointShape shape,
            IChartLabel label, TooltipCreator tooltipCreator)
        {
            Curve = curve;
            Point = point;
            // The chart colour is converted to a brush once, here; Color returns that same brush
            // afterwards.
            Color = ChartColors.GetBrushFromColor(color);
            Shape = shape;
            Label = label;
            _tooltipCreator = tooltipCreator;
        }
    }
}
