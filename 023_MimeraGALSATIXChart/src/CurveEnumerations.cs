using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Mimera.GALSATIX.Chart.Data;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Define types of range requested within curve/series of data.
    /// </summary>
    public enum RangeType
    {
        /// <summary>Actual range.</summary>
        Actual,
        /// <summary>Visible range.</summary>
        Visible,
        /// <summary>Hidden only range.</summary>
        HiddenOnly,
        /// <summary>Enabled range.</summary>
        Enabled
    }

    /// <summary>
    /// Stores the styles for the various elements within the curve.
    /// </summary>
    internal enum ElementStyleState
    {
        /// <summary>DefaultRenderStyle.</summary>
        Default,

        /// <summary>HighlightedRenderStyle.</summary>
        Highlighted,

        /// <summary>SelectedRenderStyle.</summary>
        Selected,
    }

    /// <summary>
    /// Stores the element style to be used for a curve within a chart
    /// </summary>
    public enum ElementStyleType
    {
        /// <summary>
        /// Visibility Style.
        /// </summary>
        Visibility,
        /// <summary>
        /// Normal Style.
        /// </summary>
        Normal
    }
#if OTHER_VERSION_CURVEBASE // repeat of ICurveBase (ICurveBase.cs holds the one the curves implement)
    /// <summary>
    /// Interface for a curve/series of data (not rendering); defines the common properties
    /// and methods which should be available in all types of series.
    /// </summary>
    public interface ICurveBase : IPlottable, IChartElement, ICloneable
    {
        #region Properties
        /// <summary>
        /// Gets or sets the name of the variable on the X axis which curve accepts.
        /// </summary>
        AxisUnitName AxisXUnitName { get; set; }

        /// <summary>
        /// Gets or sets the name of the variable on the Y axis which curve accepts.
        /// </summary>
        AxisUnitName AxisYUnitName { get; set; }

        /// <summary>
        /// Gets or sets the name of the curve.
        /// </summary>
        string CurveName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the curve is hidden or not.
        /// </summary>
        bool IsHidden { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the curve is enabled for pick or not.
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether curve is selected or not.
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        object ID { get; set; }

        /// <summary>
        /// Gets or sets the group id.
        /// </summary>
        /// <value>The group id.</value>
        int GroupID { get; set; }

        /// <summary>
        /// Gets or sets the hit area maximum distance.
        /// </summary>
        /// <value>The hit area maximum distance.</value>
        double HitAreaMaximumDistance { get; set; }

        /// <summary>
        /// Gets or sets the unit name.
        /// </summary>
        /// <value>The unit name.</value>
        AxisUnitName UnitName { get; set; }

        /// <summary>
        /// Gets the name of the control.
        /// </summary>
        string ControlName { get; }

        /// <summary>
        /// Gets or sets the curve styles.
        /// </summary>
        /// <value>The curve styles.</value>
        CurveStyles CurveStyles { get; set; }

        /// <summary>
        /// Gets or sets the curve style relative position.
        /// </summary>
        /// <value>The curve style relative position.</value>
        int CurveStyleRelativePosition { get; set; }

        /// <summary>
        /// Gets or sets the type of the data point.
        /// </summary>
        /// <value>The type of the data point.</value>
        DataPointType DataPointType { get; set; }

        /// <summary>
        /// Gets or sets the data point position on bar.
        /// </summary>
        /// <value>The data point position on bar.</value>
        DataPointPositionOnBar DataPointPositionOnBar { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets the x range of values in curve.
        /// </summary>
        /// <param name="rangeType">Type of range to retrieve.</param>
        /// <returns>A Point of min and max values of x variable in curve</returns>
        PointMinMax RangeX(RangeType rangeType);

        /// <summary>
        /// Gets the y range of values in curve.
        /// </summary>
        /// <param name="rangeType">Type of range to retrieve.</param>
        /// <returns>A Point of min and max values of y variable in curve</returns>
        PointMinMax RangeY(RangeType rangeType);

        /// <summary>
        /// Adds the point to current curve.
        /// </summary>
        /// <param name="datapoint">The point to add.</param>
        void AddPoint(Point datapoint);

        /// <summary>
        /// Adds the points to current curve.
        /// </summary>
        /// <param name="collection">The point list to add.</param>
        void AddPoint(IList<Point> collection);

        /// <summary>
        /// Clears the curve of all the points.
        /// </summary>
        void ClearPoints();

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <returns>True if curve has more than one point to plot as a line curve.</returns>
        bool IsValid();

        #endregion Methods

        #region Events

        /// <summary>
        /// Occurs when collection being changes.
        /// </summary>
        event DrawingCollectionChanged CollectionChanged;

        #endregion Events
    }
#endif
}
