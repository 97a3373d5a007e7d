#region Using directives

using System.Windows;
using System.Collections.Generic;

#endregion

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// This interface represent the properties, method and evets of the CurveBase type.
    /// </summary>
    public interface ICurveBase
    {
        #region Defination(s)

        /// <summary>
        /// Gets or Sets the X-Offset (horizontal offset) of the ICurveBase.
        /// </summary>
        double XOffSet
        {
            // The offset is a plain double on the contract; nothing here bounds it, so zero,
            // negative and large values all pass through.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Y-Offset (vertical offset) of the ICurveBase
        /// </summary>
        double YOffSet
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the X Axis Unit
        /// </summary>
        AxisUnitName XAxisUnitName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Y Axis Unit
        /// </summary>
        AxisUnitName YAxisUnitName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets IsLegendAvailable
        /// </summary>
        bool IsLegendAvailable
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets IsSelectionEnabled
        /// </summary>
        bool IsSelectionEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets MinimumHighlightDelay
        /// </summary>
        double MinimumHighlightDelay
        {
            // A plain double with no unit stated on the contract; any bound is left to the
            // implementing curve.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets Is consider curve size for axis calculation
        /// </summary>
        bool IsConsiderCurveSizeForAxisCalculation
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets IsHighlightingEnabled
        /// </summary>
        bool IsHighlightingEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets Is curve selected or not
        /// </summary>
        bool IsSelected
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets Is curve higlighted or not
        /// </summary>
        bool IsHiglighted
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets Is Legend visible or not
        /// </summary>
        bool IsLegendVisible
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the number of Points in the curve
        /// </summary>
        int PointsCount
        {
            // Read-only; the count changes only through the Add, Remove and Cut members below.
            get;
        }

        /// <summary>
        /// Gets X Axis unit.
        /// </summary>
        string XUnit
        {
            get;
        }

        /// <summary>
        /// Gets Y Axis unit.
        /// </summary>
        string YUnit
        {
            get;
        }

        /// <summary>
        /// Gets X Axis Category
        /// </summary>
        string CategoryX
        {
            get;
        }

        /// <summary>
        /// Gets Y Axis category.
        /// </summary>
        string CategoryY
        {
            get;
        }

        /// <summary>
        /// Gets or Sets curve name.
        /// </summary>
        string CurveName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets Is curve can be cut or not
        /// </summary>
        bool IsCurveCanBeCut
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the curve is drawn with anti-aliasing; the contract says nothing
        /// more about its effect.
        /// </summary>
        bool AntiAliasing
        {
            get; 
            set;
        }

        /// <summary>
        /// Gets or Sets curve rendering metdata.
        /// </summary>
        Dictionary<string, string> CurveMetadata
        {
            // The whole dictionary can be replaced, so a caller may set null; readers should not
            // assume a non-null map.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or Sets Is curve hidden or not
        /// </summary>
        bool IsHidden
        {
            get;
            set;
        }
		
		/// <summary>
		/// Exposed as a List, so a caller holding it can change the curve's points directly,
		/// bypassing AddPoint and RemovePoint.
		/// </summary>
		List<Point> CurvePoints { get; }
        #endregion

        #region Method(s)

        /// <summary>
        /// This method is executed when the curve is selected and raised the <b>Curve Selected</b> event.
        /// </summary>
        void OnCurveSelected(SelectedCurveEventArgs e);

        /// <summary>
        /// Gets the collection of <b>Points</b> of the curve
        /// </summary>
        /// <returns></returns>
        IList<Point> GetPoints();

        /// <summary>
        /// Gets a specific points referenced by index from the <see cref="ICurveBase"/>. 
        /// </summary>
        /// <param name="index">Position of the point within the <see cref="ICurveBase"/></param>
        /// <returns>Returns the Point referenced at the <i>Index</i></returns>
        Point GetPoint(int index);

        /// <summary>
        /// Cuts a curve in two curves from i1 to i2 or from i2 to i1.
        /// </summary>
        /// <param name="startIndex">Start Index for Cutting</param>
        /// <param name="endIndex">End Index for Cutting</param>
        /// <returns>True if successfully cutted otherwise false</returns>
        bool CutCurve(int startIndex, int endIndex);

        /// <summary>
        /// Cuts a curve in two curves from i1 to i2 or from i2 to i1.
        /// </summary>
        /// <param name="startXValue">Start X Value for Cutting</param>
        /// <param name="endXValue">End X Value for Cutting</param>
        /// <returns>True if successfully cutted otherwise false</returns>
        bool CutCurve(double startXValue, double endXValue);

        /// <summary>
        /// Get valid points of the curve
        /// </summary>
        /// <returns></returns>
        List<Point> GetCurveValidPoints();

        /// <summary>
        /// Gets all points of the curve
        /// </summary>
        /// <returns></returns>
        List<Point> GetCurveAllPoints();

        /// <summary>
        /// Used to Undo the curve point cutting
        /// This method must call blocking  function
        /// </summary>
        /// <returns></returns>
        bool UndoCut();

        /// <summary>
        /// Delete all Invalid points from the curve
        /// This method must call blocking  function
        /// </summary>
        /// <returns></returns>
        bool DeleteAllInvalidPoints();

        /// <summary>
        /// Adds new points in the end of points motified to the curve (blocking function)
        /// </summary>
        /// <param name="points">List of points to add</param>
        void AddPoint(IList<Point> points);

        /// <summary>
        /// Adds new point in the end of points motified to the curve (blocking function)
        /// </summary>
        /// <param name="pt">Point to add</param>
        void AddPoint(Point pt);

        /// <summary>
        /// Remove point from curve if point corresponding to curve else no change (blocking function)
        /// </summary>
        /// <param name="pt">Point to be removed from curve.</param>
        void RemovePoint(Point pt);

        /// <summary>
        /// Removes a point from the curve from particular location (blocking function)
        /// </summary>
        /// <param name="index">Index of the entry in the points list</param>
        void RemovePointAt(int index);

        /// <summary>
        /// Remove points from curve (blocking function)
        /// </summary>
        /// <param name="points">List of points to be removed from curve.</param>
        void RemovePoint(IList<Point> points);

        /// <summary>
        /// Removes all the points from the curve (bloocking function).
        /// </summary>
        void RemoveAllPoints();

        ///<summary>
        /// Returns the actual value of the point from the GeometrySize
        ///</summary>
        /// <param name="pt">actual value of the point from the GeometrySize</param>
        Point GetRealPointValueForCurve(Point pt);
        #endregion
    }
}
