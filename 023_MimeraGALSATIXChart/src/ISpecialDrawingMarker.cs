#region Using directives

using System.Windows;
using Mimera.GALSATIX.Chart.SpecialDrawings;

#endregion

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Wraps a special drawing with the axis units and categories it is plotted against.
    /// </summary>
    public interface ISpecialDrawingMarker
    {
        /// <summary>
        /// Gets the Special marker width actual values that align to the X Axis on the chart. 
        /// </summary>
        string XUnit
        {
            // These unit and category strings are expected to match the chart's axes so the
            // drawing lines up with them.
            get;
        }

        /// <summary>
        /// Gets the Special marker height actual values that align to the Y Axis on the chart. 
        /// </summary>
        string YUnit
        {
            get;
        }

        /// <summary>
        /// Gets the Special marker width actual category that align to the X Axis on the chart. 
        /// </summary>
        string CategoryX
        {
            get;
        }

        /// <summary>
        /// Gets the Special marker height actual category that align to the Y Axis on the chart. 
        /// </summary>
        string CategoryY
        {
            get;
        }
        /// <summary>
        /// Gets the ISpecialDrawing
        /// </summary>
        ISpecialDrawing Marker
        {
            get;
        }
    }
}
