using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Media;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Control.Chart.Enums;

namespace Solrato.Platform20.Control.Chart.ViewModels
{
    /// <summary>
    /// The basic functionality of a ruler is that it has a position which is kept
    /// within certain limits in which the ruler can reside.
    /// </summary>
    public abstract class ChartRuler : PropertyChangedNotifier, IChartRuler
    {
        public Brush Color { get; } = ChartColors.ReferenceLineMimeraGreen;

        /// <summary>
        /// This identifier is used in the UI to bind a textboxes to the rulers 
        /// </summary>
        public string ChartRulerId { get; set; }

        public bool IsMouseDragEnabled { get; } = true;

        /// <summary>
        /// Double field necessary, since Position may for some rulers be non-trivial to update (see e.g.
        /// Response ruler). It is used in cases where the ViewModel contains two rulers, that should not be
        /// allowed to cross over each other.
        /// If the two rulers were in the same viewModel, this would not be necessary, and the limit condition
        /// could be forced in the Position setter of one of them directly... but this is often not the case
        /// (like the alignment and response rulers)
        /// </summary>
        public double DummyPositionForUpdate { get; set; }

        private bool _visible;
        /// <summary>
        /// Gets or sets a value indicating if the reference line is visible or not
        /// </summary>
        public bool Visible
        {
            get => _visible;
            // Limits are enforced before the flag is stored, so a derived ruler sees Visible still
            // false during that step.
            set
            {
                BoundaryVisibilityUpdated(value);
                SetAndRaise(value, () => Visible, ref _visible);
            }
        }

        private IEnumerable<IChartBoundaryReading> _readings = Enumerable.Empty<IChartBoundaryReading>();

        public IEnumerable<IChartBoundaryReading> Readings
        {
            get
            {
                return _readings;
            }
            set
            {
                SetAndRaise(value, () => Readings, ref _readings);
            }
        }

        /// <summary>
        /// Shape is fixed at construction. Horizontal is never set here, so it stays false.
        /// </summary>
        public ChartCurveShape Shape { get; }

        public bool Horizontal { get; }

        public virtual string Tooltip { get;  } = "";

        protected ChartRuler(ChartCurveShape shape)
        {
            Shape = shape;
        }

        /// <summary>
        /// Hiding a ruler never moves it. Only showing it clamps the position.
        /// </summary>
        public virtual void BoundaryVisibilityUpdated(bool visible)
        {
            if (visible)
                EnsurePositionWithinLimits();
        }

        private double _position;
        public virtual double Position
        {
            get
            {
                return _position;
            }
            set
            {
                // The clamped value is stored and raised, not the requested one. An out-of-range
                // request therefore can leave the position unchanged.
                SetAndRaise(LimitPosition(value), () => Position, ref _position);
            }
        }

        public abstract bool EnsurePositionWithinLimits();

        internal abstract double LimitPosition(double value);

        /// <summary>
        /// Setter only. A false value marks the end of a drag, which is where derived rulers commit
        /// the position.
        /// </summary>
        public virtual bool IsDragging { set { } }

        public virtual void PositionUpdated()
        {
            // Raises a change on the dummy property, so that a view model holding the other ruler
            // can re-check that they do not cross.
            RaisePropertyChanged(() => DummyPositionForUpdate);
        }
    }
}
