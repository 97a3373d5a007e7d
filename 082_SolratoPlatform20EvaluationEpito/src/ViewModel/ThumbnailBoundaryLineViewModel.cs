/*
 * Represents a fixed reference line on a thumbnail chart, drawn in the reference-line chart color.
 * It implements both the chart-boundary and the boundary view model interfaces. Everything except
 * Position is fixed at construction, and the update callbacks do nothing. Dragging is disabled and
 * there is no tooltip.
 */
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
    internal class ThumbnailBoundaryLineViewModel : PropertyChangedNotifier, IChartBoundary, IBoundaryViewModel
    {
        public Brush Color
        {
            get;
        }
        public bool Horizontal
        {
            get;
        }
        /// <summary>
        /// The only mutable state; Response reads and writes through it.
        /// </summary>
        public double Position
        {
            get;
            set;
        }

        public bool IsMouseDragEnabled
        {
            get;
        }
        public string Tooltip
        {
            get;
        }
        public bool Visible
        {
            get;
        }
        /// <summary>
        /// Intentionally empty: the line has nothing to recompute when its position changes.
        /// </summary>
        public void PositionUpdated()
        {

        }

        public ChartCurveShape Shape => ChartCurveShape.Line;
        public double DummyPositionForUpdate { get; set; }

        /// <summary>
        /// Mirrors Visible, which cannot change after construction.
        /// </summary>
        public bool IsActive => Visible;

        public double? Response
        {
            get => Position;
            // Setting null stores NaN, so reading Response afterwards returns NaN rather than
            // null.
            set => Position = value ?? double.NaN;
        }
        /// <summary>
        /// Always reports success and leaves Position unchanged.
        /// </summary>
        public bool SetResponseFromReferenceLine(double? value)
        {
            return true;
        }

        public string GroupName
        {
            get;
        }

        public void ModelUpdated()
        {
        }

        /// <summary>
        /// Drag is always disabled and the tooltip is always empty; only orientation, position,
        /// group and visibility vary.
        /// </summary>
        public ThumbnailBoundaryLineViewModel(bool horizontal, double position,string groupName, bool visible)
        {
            Color = ChartColors.ReferenceLine;
            Horizontal = horizontal;
            Position = position;
            IsMouseDragEnabled = false;
            Tooltip = string.Empty;
            Visible = visible;
            GroupName = groupName;
        }
    }
}
