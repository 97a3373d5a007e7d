/*
 * Base for draggable boundary lines on the sensorgram chart. Setting `Position` (directly or
 * through `Response`) asks `SetResponseFromReferenceLine` first. Only an accepted value is stored,
 * raised and reported to the callback. `SetPosition` writes model-driven positions without that
 * check and without the callback.
 */
using System;
using Solrato.Platform20.Common.JalviRo.Api;
using System.Windows.Media;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Common.Resources.Styles;
using BrushesAndCommon = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Sensorgram
{
    public abstract class EpitopeBinningLinesViewModel : PropertyChangedNotifier, IChartBoundary, IBoundaryViewModel
    {
        private readonly IEpitopeBinningSensorgramCallback _callback;
        private readonly Func<bool> _boundaryLinesVisible;
        private readonly IGxPFeature _gxPFeature;
        /// <summary>
        /// This backing field is shared by the validated `Position` setter and the unchecked
        /// `SetPosition`.
        /// </summary>
        private double _position;

        protected EpitopeBinningBoundaryModel Model { get; }
        public Brush Color { get; }
        public bool Horizontal { get; protected set; }
        public string Tooltip { get; }
        public ChartCurveShape Shape => ChartCurveShape.Line;
        /// <summary>
        /// Dragging is allowed when there is no GxP feature or it is unlocked.
        /// </summary>
        public bool IsMouseDragEnabled => _gxPFeature == null || !_gxPFeature.IsLocked;

        public double Position
        {
            get { return _position; }
            set
            {
                // A refused value leaves `_position` unchanged and raises nothing.
                if (SetResponseFromReferenceLine(value))
                {
                    SetAndRaise(value, () => Position, ref _position);
                    // The callback fires only after an accepted change.
                    _callback.BoundaryLineChanged();
                }
            }
        }

        protected void SetPosition(double position)
        {
            // This skips validation and the callback, so repositioning from the model does not
            // report a change back.
            SetAndRaise(position, () => Position, ref _position);
        }

        public bool Visible => Model.IsActive && _boundaryLinesVisible();

        public void PositionUpdated()
        {
            // This raises a change for a property that never changes value, which makes bindings
            // on it re-read.
            RaisePropertyChanged(() => DummyPositionForUpdate);
        }

        public double DummyPositionForUpdate { get; set; }

        #region IBoundaryViewModel implementation

        public bool IsActive => Visible;

        public double? Response
        {
            get => Position;
            set
            {
                // A null response is ignored, so this path never reaches the derived classes'
                // branch that clears a limit to NaN.
                if (value != null)
                {
                    Position = value.Value;
                }
            }
        }

        public virtual bool SetResponseFromReferenceLine(double? value)
        {
            // The base accepts every value. Derived lines override this to check and store it in
            // the model.
            return true;
        }

        public string GroupName => string.Empty;

        public virtual void ModelUpdated()
        {
        }

        #endregion

        protected EpitopeBinningLinesViewModel(EpitopeBinningBoundaryModel model, IEpitopeBinningSensorgramCallback callback, Func<bool> boundaryLinesVisible, string tooltip, IGxPFeature gxPFeature)
        {
            Model = model;
            _callback = callback;
            _gxPFeature = gxPFeature;
            _boundaryLinesVisible = boundaryLinesVisible;
            Color = BrushesAndCommon.ChartColors.ReferenceLine;
            Tooltip = tooltip;
        }

        protected static bool IsValidChange(double oldValue, double newValue)
        {
            // The difference must be strictly greater than 0.01: 1.0 to 1.02 passes, 1.0 to 1.005
            // does not.
            return Math.Abs(oldValue - newValue) > 0.01;
        }
    }
}
