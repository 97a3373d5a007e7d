using System.Windows;
using System.Windows.Input;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;
using Solrato.Platform20.Common.JalviRo.Component.SubViews;

namespace Solrato.Platform20.Common.JalviRo.Component.Layers
{
    public abstract class ChartLayer : FrameworkElement, ICursorSource
    {
        /// <summary>
        /// A null string means the layer offers no tooltip at the given point.
        /// </summary>
        protected const string NoTooltip = null;

        public abstract Range LayerDataRange(bool horizontal);

        /// <summary>
        /// Null when the layer is not hosted directly in a ChartArea; callers must allow for that.
        /// </summary>
        protected ChartArea Chart => Parent as ChartArea;

        /// <summary>
        /// Override when particular mouse cursor is needed when mouse is over this layer.
        /// </summary>
        public virtual Cursor PreferredCursor => null;

        /// <summary>
        /// Override if the layer needs repaint when the axis of the specified type or scaling is changed. Default implementation returns false i.e. no repaint needed.
        /// </summary>
        public virtual bool IsAxisUsed(Axis axis) => false;

        /// <summary>
        /// Override if layer handles mouse clicks. Default implementation does nothing.
        /// </summary>
        public virtual void OnClicked(Point position, MouseButton changedButton)
        {
        }

        /// <summary>
        /// Override if layer handles selection. Default implementation does nothing.
        /// </summary>
        public virtual void OnAreaSelect(Rect selectedArea)
        {
        }

        /// <summary>
        /// Override if layer uses tool tips. Default implementation returns null.
        /// </summary>
        public virtual string FindToolTip(Point position) => NoTooltip;

        /// <summary>
        /// Override if layer is interested in moves of the cursor within the chart area.
        /// </summary>
        internal virtual void LayerOnMouseMove()
        {
        }

        /// <summary>
        /// Override if layer is interested in starting a dragging of the chart contents.
        /// </summary>
        internal virtual IMouseDragStrategy FindLayerDragStrategy(Point position) => null;

        /// <summary>
        /// Calls parent to auto scale the axes of the view.
        /// </summary>
        protected void AutoScale()
        {
            // Does nothing when the layer has no ChartArea parent.
            Chart?.AutoScale();
        }

        /// <summary>
        /// Called after an axis change; the default does nothing, so layers override it to refresh
        /// derived state.
        /// </summary>
        internal virtual void UpdateAfterAxisChange()
        {
        }
    }
}
