/*
 * Adapts a dip curve model into a chart curve. Color, sample data, tooltip and bounds are computed
 * once in the constructor, while color, shape and visibility stay settable and raise change
 * notifications through SetAndRaise.
 */
using System.Globalization;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Control.ApplicationManagement.Models.Dip;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Dip
{
    public class DipCurveViewModel : PropertyChangedNotifier, IChartCurve
    {
        private Brush _color;
        private ChartCurveShape _shape;
        /// <summary>
        /// Curves start visible, and the shape starts at its enum default.
        /// </summary>
        private bool _visible = true;


        public DipCurveViewModel(DipCurveModel dip)
        {
            _color = ChartColors.GetBrushFromColor(dip.ChartColor);
            Points = new DipSampleData(dip.XValues, dip.YValues);
            Tooltip = dip.CreateTooltip(CultureInfo.CurrentCulture);
            // The bounds are computed from Points, so Points must be assigned first.
            CurveDataBounds = new CurveDataBounds(Points);
        }

        public Brush Color
        {
            get => _color;
            set => SetAndRaise(value, () => Color, ref _color);
        }

        public ChartCurveShape Shape
        {
            get => _shape;
            set => SetAndRaise(value, () => Shape, ref _shape);
        }

        public bool Visible
        {
            get => _visible;
            set => SetAndRaise(value, () => Visible, ref _visible);
        }


        public ISampleData Points { get; }

        public string Tooltip { get; }

        /// <summary>
        /// This property has no setter or initializer, so it always reports false.
        /// </summary>
        public bool IsSelectable { get; }

        public CurveDataBounds CurveDataBounds { get; }
    }
}
