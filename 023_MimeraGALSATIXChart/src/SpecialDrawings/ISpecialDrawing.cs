#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Media;

#endregion

#pragma warning disable CS1591
namespace Mimera.GALSATIX.Chart.SpecialDrawings
{  
    /// <summary>
    /// A custom drawing that brings its own visuals and range to the chart.
    /// </summary>
    public interface ISpecialDrawing
    {
        #region Method(s)

        /// <summary>
        /// Gets the list of drawings to be displayed on the chart
        /// </summary>
        /// <returns>list of DrawingVisual</returns>
        List<DrawingVisual> GetDrawing();

        /// <summary>
        /// Gets the X,Y Min,Max values for the drawing
        /// </summary>
        /// <param name="considerGeometrySize"></param>
        /// <returns>XYMinMax</returns>
        XYMinMaxValues GetMinMax(bool considerGeometrySize);

        /// <summary>
        /// This method is used to update the X and Y Axes Information.
        /// </summary>
        /// <param name="unitX"></param>
        /// <param name="unitY"></param>
        void UpdateAxisInformation(AxisUnitName unitX,AxisUnitName unitY);

        #endregion

        #region Event(s)

        /// <summary>
        /// Raised when the drawing changes, so the chart can call GetDrawing again.
        /// </summary>
        event EventHandler PropertyChanged;

        #endregion
    }
}
