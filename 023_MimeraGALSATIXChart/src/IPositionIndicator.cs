#region Using directives

using System;
using System.Windows;
using System.Windows.Media;

#endregion

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// This enumerator specifies the style of different components of the PositionIndicator. 
    /// </summary>
    public enum PositionIndicatorStyle
    {
        /// <summary>
        /// Vertical line type marker.
        /// </summary>
        Vertical,

        /// <summary>
        /// Horizontal line type marker.
        /// </summary>
        Horizontal,

        /// <summary>
        /// Square type marker.
        /// </summary>
        Box,

        /// <summary>
        /// This marker style is used to show points with arrow (down to up arrow).
        /// </summary> 
        Arrow,

        /// <summary>
        /// This marker style is used to show points with solid arrow (down to up arrow).
        /// </summary> 
        SolidArrow,

        /// <summary>
        /// This marker style is used to show points with a vertical line(bottom 90 is it's use).
        /// </summary>           
        VerticalShortLine,

        /// <summary>
        /// This marker style is used to show points with left align line.
        /// </summary>
        LineLeft, 

        /// <summary>
        /// This marker style is used to show points with down align line.
        /// </summary>
        LineDown, 

        /// <summary>
        /// This marker style is used to show points with right align line.
        /// </summary>
        LineRight, 

        /// <summary>
        /// This marker style is used to show points with up align line.
        /// </summary>
        LineUp, 

        /// <summary>
        /// This marker style is used to show points with a circle.
        /// </summary>
        Circle, 

        /// <summary>
        /// This marker style is used to show points with a vertical dotted line.
        /// </summary> 
        LineDotted,

        /// <summary>
        /// This creates a vertical style similar to Vertical style, however the grip cannot be moved by clicking the mouse
        /// </summary>
        FixedHandleVertical
    };

    /// <summary>
    /// Delegate for position indicator movement; the arguments carry the new position.
    /// </summary>
    public delegate void PositionIndicatorPositionChanged(object sender, PositionIndicatorEventArgs e);

    /// <summary>
    /// Contract for a movable marker line or shape that can attach to a curve and follow its
    /// points.
    /// </summary>
    public interface IPositionIndicator
    {
        #region Defination(s)

        /// <summary>
        /// Gets or Sets MarkerHighlightStyle
        /// </summary>
        Pen MarkerHighlightStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets MarkerSelectionStyle
        /// </summary>
        Pen MarkerSelectionStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the current index of position in the points array of curve bind to this Marker.
        /// </summary>
        int CurrentIndex
        {
            // An index into the attached curve's points; it has no meaning when no curve is
            // attached.
            get;
        }

        /// <summary>
        /// Gets or sets the Pen, which is used to draw the marker.
        /// </summary>
        Pen Pen
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the attach state of the marker indicating automatic movement of marker with X-Axis Changes.
        /// </summary>
        bool AttachToActiveCurve
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the currently attached curve with this marker.
        /// </summary>
        CurveBase AttachedCurve
        {
            // Returns the concrete CurveBase type, while the attach methods take an ICurveBase.
            get;
        }

        /// <summary>
        /// Gets or sets a double value representing the marker hit area
        /// </summary>
        double HitArea
        {
            // Hit tolerance used when picking the marker with the mouse; the contract gives no
            // unit.
            get;
            set;
        }


        /// <summary>
        /// Gets or sets a bool value representing whether to about the maker to axis.
        /// </summary>
        bool AttachToCurveAxis
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the current drwing location of the Marker.
        /// </summary>
        Point CurrentLocation
        {
            get;
        }

        /// <summary>
        /// Gets or Sets whether the Marker gets automatically updated when somebody calls the Redraw method or not.<br></br>
        /// By default it is false.
        /// </summary>
        bool CanAutoMove
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets is auto tooltip required
        /// </summary>
        bool IsAutoToolTip
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets IsSelected to identify whether marker is selected or not
        /// </summary>
        bool IsSelected
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets IsHighlighted to identify whether marker is highlighted or not
        /// </summary>
        bool IsHighlighted
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets IsVisible to identify whether marker is visible or not
        /// </summary>
        bool IsVisible
        {
            // Read-only here, despite the summary; marker visibility is not set through this
            // contract.
            get;
        }
        
        #endregion

        #region Method(s)

        /// <summary>
        /// This Method is used to attach the Marker with the Curve.
        /// The NewCurveMarkerXAxisLocation would be the index of start point of the curve.
        /// If there are no points or there is any other problem then this function would return false else it would return true.
        /// </summary>
        /// <param name="curve">Specifies the curve not the marker.</param>
        /// <returns>True if the Method is successful else false.</returns>
        bool AttachToCurve(ICurveBase curve);

        /// <summary>
        /// This Method is used to attach the PositionIndicator with a new Curve.
        /// The NewCurveMarkerXAxisLocation would be determined by the marker string. <br></br>
        /// If there are no points or there is any other problem then this function would return false else it would return true.
        /// </summary>
        /// <param name="curve">The reference of the new curve. Specifies the <i>Curve</i> not the marker.</param>
        /// <returns>True if the Method is successful else false.</returns>
        bool AttachCurve(ICurveBase curve);

        /// <summary>
        /// This method dettaches the position indicator with previously attached curve.
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        bool DettachCurve(ICurveBase curve);

        /// <summary>
        /// This Method is used to move the Marker to a new point
        /// The point must be comprising of x and two components, i.e., XAxisLocation and YAxisLocation
        /// The new point of the marker must lie within a certain threshold active zone i.e, which improves efficiency of program and as well as eliminiate unnecessary processing.
        /// The threshold zone is defined between Point(MinimumPlotOffset,MinimumPlotOffset) and Point(ActualCanvasSize.Width - MinimumPlotOffSet, ActualCanvasSize.Height - MinimumPlotOffSet)
        /// </summary>
        /// <param name="pt">The new point where you have to move the marker</param>
        /// <returns>True if the Method is successful else false.</returns>
        bool MoveToPoint(Point pt);

        /// <summary>
        /// Moves by point index in the attached curve; an index outside the points is expected to
        /// return false.
        /// </summary>
        bool MoveToPoint(int index);

        /// <summary>
        /// Moves along one axis only; the other coordinate is kept.
        /// </summary>
        bool MoveToX(double x);

        bool MoveToY(double y);

        #endregion

        #region Event(s)

        /// <summary>
        /// Raised when IsSelected changes, with no detail in the arguments; read the property to
        /// get the new state.
        /// </summary>
        event EventHandler SelectionChanged;

        event EventHandler HighlightChanged;

        #endregion

        /// <summary>
        /// Updates the PositionIndicator to refresh.
        /// </summary>
        void Redraw();
    }
}
