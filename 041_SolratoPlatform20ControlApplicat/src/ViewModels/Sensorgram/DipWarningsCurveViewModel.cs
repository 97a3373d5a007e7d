/*
 * Draws dip warnings as a separate, thick chart curve that cannot be selected. The curve is built
 * from a CurveValuesModel whose Y values are transformed for the current alignment. Unlike
 * CurveViewModel, its bounds are recomputed on every read from the minimum and maximum of both
 * axes, so the X values need not be sorted. SetColorScheme picks one of two brushes by service
 * mode and can be called again after construction to switch between them.
 */
using System.Linq;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram;
using System;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Sensorgram
{
    public class DipWarningsCurveViewModel : PropertyChangedNotifier, IXyCurve
    {
        public bool Visible
        {
            get => _visible;
            set => SetAndRaise(value, () => Visible, ref _visible);
        }

        public Brush Color { get; set; }

        public Brush SelectionColor => null;

        public ChartCurveShape Shape { get; }

        public string Tooltip { get; set; }

        /// <summary>
        /// Get-only with no initializer, so this is always false.
        /// </summary>
        public bool IsSelectable { get; }

        public double LineWidth { get; set; } = 8;

        public double[] XValues { get; set; } = Array.Empty<double>();

        public double[] YValues { get; set; } = Array.Empty<double>();

        public CurveDataBounds CurveDataBounds
        {
            get
            {
                // Null or empty arrays give NoBounds. Otherwise X [3, 1, 2] and Y [0.5, 2] give
                // bounds from X 1 to 3 and Y 0.5 to 2.
                if ((XValues?.Length ?? 0) < 1 || (YValues?.Length ?? 0) < 1)
                {
                    return CurveDataBounds.NoBounds;
                }

                return new CurveDataBounds
                (
                    XValues.Min(),
                    YValues.Min(),
                    XValues.Max(),
                    YValues.Max()
                );
            }
        }

        private bool _visible = true;

        public DipWarningsCurveViewModel(
            CurveValuesModel dipWarningCurveValues,
            string tooltip,
            ICurveAlignment curveAlignment,
            bool isServiceMode)
        {
            var xValues = dipWarningCurveValues.XValues;
            var yValues = dipWarningCurveValues.TransformYDataIfNeeded(curveAlignment);

            Tooltip = tooltip;
            XValues = xValues;
            YValues = yValues;
            SetColorScheme(isServiceMode);
        }

        public void SetColorScheme(bool isServiceMode)
        {
            Color = isServiceMode
                        ? ChartColors.DipWarningCurveInServiceMode
                        : ChartColors.DipWarningCurve;
        }
    }
}
