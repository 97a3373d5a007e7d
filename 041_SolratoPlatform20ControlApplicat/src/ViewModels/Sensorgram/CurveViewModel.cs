/*
 * Wraps a CurveModel as a chart curve whose X values are copied from the model and whose Y values
 * are transformed for the current alignment. The view model also exposes the curve's name, colour
 * and visibility. Bounds used for autoscaling are computed lazily and cached in _curveDataBounds,
 * and every method that replaces an array clears that cache so the next read recomputes it. During
 * a run, UpdateDuringRun refreshes both arrays from the model, while UpdateStartAtZeroIfNecessary
 * re-transforms only Y and only when the alignment changes. AdaptVisibility copies the model's
 * visibility into the notifying Visible property.
 */
using System;
using System.Linq;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Sensorgram
{
    public class CurveViewModel : PropertyChangedNotifier, IXyCurve
    {
        private readonly CurveModel _model;
        /// <summary>
        /// Last alignment applied to YValues, compared in UpdateStartAtZeroIfNecessary to skip
        /// redundant transforms; UpdateDuringRun does not store its alignment here.
        /// </summary>
        private ICurveAlignment _curveAlignment;
        private ChartCurveShape _shape;
        /// <summary>
        /// Cache behind CurveDataBounds; null means the bounds have not been computed since the
        /// arrays were last replaced.
        /// </summary>
        private CurveDataBounds _curveDataBounds;

        public CurveModel Model
        {
            get { return _model; }
        }

        public Brush Color { get; }

        public string Name
        {
            get { return _model.Name; }
        }

        public ChartCurveShape Shape
        {
            get { return _shape; }
            set { SetAndRaise(value, () => Shape, ref _shape); }
        }

        private bool _visible = true;
        public bool Visible
        {
            get { return _visible; }
            set { SetAndRaise(value, () => Visible, ref _visible); }
        }

        public string Tooltip { get; }

        public bool IsSelectable { get; } = true;

        public Brush SelectionColor
        {
            get { return Color; }
        }

        public double LineWidth { get; set; } = 1d;

        public double[] XValues { get; private set; } = Array.Empty<double>();

        public double[] YValues { get; private set; } = Array.Empty<double>();

        /// <summary>
        /// The bounds are computed on first read and cached until XValues or YValues is replaced;
        /// the first and last X are taken as the X range, which assumes X values are in
        /// ascending order.
        /// </summary>
        public CurveDataBounds CurveDataBounds
        {
            get
            {
                if (_curveDataBounds != null)
                {
                    return _curveDataBounds;
                }

                // Null or empty arrays give NoBounds, which is cached just like real bounds.
                // Otherwise X [0, 1, 2] and Y [5, -1, 3] give X from 0 to 2 and Y from -1 to 5.
                if ((XValues?.Length ?? 0) < 1 || (YValues?.Length ?? 0) < 1)
                {
                    _curveDataBounds = CurveDataBounds.NoBounds;
                }
                else
                {
                    _curveDataBounds = new CurveDataBounds
                    (
                        XValues.First(),
                        YValues.Min(),
                        XValues.Last(),
                        YValues.Max()
                    );
                }

                return _curveDataBounds;
            }
        }

        public CurveViewModel(CurveModel model, ICurveAlignment curveAlignment)
        {
            _model = model;
            _curveAlignment = curveAlignment;
            Tooltip = model.Tooltip;
            Color = ChartColors.GetBrushFromColor(model.ChartColor);
            Tooltip = model.Name;

            // With empty curve values both arrays stay empty, so CurveDataBounds reports NoBounds.
            if (model.CurveValues.IsEmpty)
            {
                return;
            }

            XValues = model.CurveValues.XValues;
            YValues = model.CurveValues.TransformYDataIfNeeded(curveAlignment);
        }

        public void UpdateDuringRun(ICurveAlignment alignment)
        {
            // A hidden curve keeps its previous arrays and cached bounds until a call is made
            // while the model is visible.
            if (!_model.IsVisible)
            {
                return;
            }

            if (_model.CurveValues.IsEmpty)
            {
                return;
            }

            XValues = _model.CurveValues.XValues;
            YValues = _model.CurveValues.TransformYDataIfNeeded(alignment);
            // Dropping the cache forces the bounds to be recomputed from the new arrays on the
            // next read.
            _curveDataBounds = null;
        }

        public void AdaptVisibility()
        {
            Visible = Model.IsVisible;
        }

        public void UpdateStartAtZeroIfNecessary(ICurveAlignment curveAlignment)
        {
            // When the alignment equals the stored one, YValues and the cached bounds are kept.
            // XValues is never replaced by this method.
            if (Equals(curveAlignment, _curveAlignment))
            {
                return;
            }

            YValues = _model.CurveValues.TransformYDataIfNeeded(curveAlignment);
            _curveDataBounds = null;
            _curveAlignment = curveAlignment;
        }
    }
}
