#region Using directives

using System.Windows;

#endregion

#pragma warning disable CS1591
namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Scale type of an axis; values on a Log axis must be positive to be plotted.
    /// </summary>
    public enum LogicalAxisType
    {
        Linear,
        Log,
        Category
    };

    /// <summary>
    /// Placement of an element on a chart side; None means it is not placed.
    /// </summary>
    public enum PlacementPosition
    {
        Left,
        Right,
        Top,
        Bottom,
        None
    }

    /// <summary>
    /// This enumeration describe the type of panel placement locations for axis.
    /// </summary>
    public enum LabelPlacementPosition
    {
        /// <summary>
        /// Place Axis on the left panel. This is the default position for axis. 
        /// </summary>
        Left,

        /// <summary>
        /// Place Axis on the right panel. 
        /// </summary>
        Right,

        /// <summary>
        /// Place Axis on the top panel.
        /// </summary>
        Top,

        /// <summary>
        /// Place Axis on the bottom panel.
        /// </summary>
        Bottom,

        /// <summary>
        /// Place Axis in the center of the chart.
        /// </summary>
        Center
    };

    /// <summary>
    /// This enumeration describes the option about how is font attach.
    /// </summary>
    public enum LabelAttachOptions
    {
        /// <summary>
        /// Attach horizontally; from top, for left and right align axis; or from left if axis position is in top or bottom.
        /// </summary>
        Top,

        /// <summary>
        /// Attach horizontally from center.
        /// </summary>
        Center,

        /// <summary>
        /// Attach horizontally;from bottom, for left and right align axis; or from right if axis position is in top or bottom.
        /// </summary>
        Bottom
    };

    /// <summary>
    /// This enumeration describes the angle of orientation of labels along the positions on the axes.
    /// </summary>
    public enum LabelOrientationAngle
    {
        /// <summary>
        /// Horizontal orientation angle for axes labels.
        /// </summary>
        Horizontal,

        /// <summary>
        /// Vertical orientation angle for axes labels.
        /// </summary>
        Vertical,

        /// <summary>
        /// User defined orientation angle for axes labels.
        /// </summary>
        UserDefined
    };

    /// <summary>
    /// This enumeration type describes the style of ticks present in an axis, in other words shape of ticks.
    /// </summary>
    public enum MarkerStyle
    {
        /// <summary>
        /// The style of the tick will take shape of circle.
        /// </summary>
        Circle,

        /// <summary>
        /// The style of the tick will take shape of Cross ('+' sign).
        /// </summary>
        Cross,

        /// <summary>
        /// The style of the tick will take shape of Rectangle.
        /// </summary>
        Rectangle,

        /// <summary>
        /// The style of the tick will take shape of Star.
        /// </summary>
        Star,

        /// <summary>
        /// The style of the tick will take shape of Down Triangle.
        /// </summary>
        TriangleDown,

        /// <summary>
        /// The style of the tick will take shape of Triangle Up.
        /// </summary>
        TriangleUP,

        /// <summary>
        /// The style of the tick will NOT take any shape at all.
        /// </summary>
        None
    }

    /// <summary>
    /// This enumeration type describes the operations that can be applied to chart elements.
    /// </summary>
    public enum OperationTypes
    {
        /// <summary>
        /// Operations that can be applied to chart elements.
        /// </summary>
        Selection,
        Deletion,
        Hiding
    }

    /// <summary>
    /// This enumeration type describes the status of the chart rendering.
    /// </summary>
    public enum RenderingStatus
    {
        /// <summary>
        /// Status values for chart rendering; Aborted comes in place of Completed when a pass is
        /// stopped.
        /// </summary>
        Started,
        Completed,
        Aborted,
        InProgress
    }

    /// <summary>
    /// This enumeration type describes the option available for the selection area.
    /// </summary>
    public enum SelectionAreaType
    {
        /// <summary>
        /// The selection area is normal.
        /// </summary>
        Normal,

        /// <summary>
        /// The selection area is vertical.
        /// </summary>
        Vertical,

        /// <summary>
        /// The selection area is horizontal.
        /// </summary>
        Horizontal
    }

    /// <summary>
    /// This enumeration type describes the option available for the Selection Marker Decorator
    /// </summary>
    public enum SelectionMarkerDecoratorStyle
    {
        /// <summary>
        /// No decorator is used.
        /// </summary>
        None,

        /// <summary>
        /// Black decorator are used.
        /// </summary>
        Black,

        /// <summary>
        /// White decorators are used.
        /// </summary>
        White
    }

    /// <summary>
    /// This enumeration type describes the Selection Marker type
    /// </summary>
    public enum SelectionMarkerType
    {
        /// <summary>
        /// The Selection marker is a box
        /// </summary>
        Box,

        /// <summary>
        /// The Selection marker is an ellipse
        /// </summary>
        Ellipse
    }

    /// <summary>
    /// This enumeration type describes the options available for the Snapshot.
    /// </summary>
    public enum SnapshotTypes
    {
        /// <summary>
        /// The snapshot takes the snap of the complete chart (Axes, Canvas and Legend).
        /// </summary>
        Complete,

        /// <summary>
        /// The snapshot takes the snap of the complete chart (Axes and Canvas) excluding the legend.
        /// </summary>
        WithoutLegend,

        /// <summary>
        /// The snapshot takes the snap of the chart canvas only (excluding the axes and legend).
        /// </summary>
        CurvesOnly
    }

    /// <summary>
    /// Spacing on the four sides of an element.
    /// </summary>
    public struct Spacing
    {
        /// <summary>
        /// Four independent margins with no range check, so negative values are accepted.
        /// </summary>
        public double Bottom;
        public double Left;
        public double Right;
        public double Top;
    }

    /// <summary>
    /// Raised when the chart asks the host application to hold off updates for a while.
    /// </summary>
    public delegate void SuspendUpdateRequest(object sender, SuspendUpdateEventArgs e);

    public enum ZoomType
    {
        ZoomIn,
        ZoomOut
    }

    /// <summary>
    /// Where ticks sit relative to the axis line.
    /// </summary>
    public enum TickPlacementPosition
    {
        Center,
        Inside,
        Outside
    }

    public enum TickType
    {
        Minor,
        Major
    };

    /// <summary>
    /// Names which axis property changed, so listeners redraw only that part.
    /// </summary>
    public enum PropertyType
    {
        Pen,
        Length,
        Precision,
        Interval,
        Visibility,
        TickPlacement
    };
}
