using System;
using System.Collections.Generic;
using System.Windows.Media.Effects;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Interface for all Axes class.
    /// </summary>
    public interface IChartAxes : IDisposable
    {
        /// <summary>
        /// Gets the labels drawn for the axes.
        /// </summary>
        AxesLabels AxisLabels { get; }

        /// <summary>
        /// Add the axis with the given information.
        /// </summary>
        /// <param name="information">The axis information.</param>
        void Add(AxisInformation information);

        /// <summary>
        /// Remove the axis with the given information.
        /// </summary>
        /// <param name="unitName">Name of the unit.</param>
        /// <param name="axisPlacementPosition">The position on chart to draw (Top, bottom, left, right).</param>
        /// <param name="axisType">The type of axis to draw (X or Y).</param>
        /// <returns><b>true </b>if Axis removed, else <b>false </b>.</returns>
        bool Remove(string unitName, PlacementPosition axisPlacementPosition, AxisType axisType);

        /// <summary>
        /// Clear all added axes. Optionally create default top horizontal axis and right vertical axis.
        /// </summary>
        void Clear(bool isCreateDefaultAxes = true);

        /// <summary>
        /// Sets the default axis for curves.
        /// </summary>
        /// <param name="unitNameX">The unit name that X axis presents.</param>
        /// <param name="unitNameY">The unit name that Y axis presents on right side.</param>
        void SetDefaultAxisForCurves(string unitNameX, string unitNameY);

        /// <summary>
        /// Looks up the X axis by name and placement position.
        /// </summary>
        AxisInformation GetXAxisInformation(string axisName, PlacementPosition placementPosition);
        /// <summary>
        /// Looks up the Y axis by name and placement position.
        /// </summary>
        AxisInformation GetYAxisInformation(string axisName, PlacementPosition placementPosition);

        /// <summary>
        /// Gets all the bottom x axes.
        /// </summary>
        /// <returns>List of string.</returns>
        List<string> GetAllBottomXAxes();

        /// <summary>
        /// Gets all the left y axes.
        /// </summary>
        /// <returns>List of string.</returns>
        List<string> GetAllLeftYAxes();

        /// <summary>
        /// Gets all the top x axes.
        /// </summary>
        /// <returns>List of string.</returns>
        List<string> GetAllTopXAxes();

        /// <summary>
        /// Gets all the right Y axes.
        /// </summary>
        /// <returns>List of string.</returns>
        List<string> GetAllRightYAxes();
    }
}
