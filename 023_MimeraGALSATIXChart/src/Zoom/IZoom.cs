#region Using directives

using System;
using System.Windows;

#endregion

namespace Mimera.GALSATIX.Chart.Zoom
{
    #region Defination(s)

    /// <summary>
    /// This interface represent the methods, events and properties present in the IZoom type.
    /// </summary>
    public interface IZoom
    {
        /// <summary>
        /// Gets or sets the X axis zoom range.
        /// </summary>
        PointMinMax XRange
        {
            // Setting a range zooms to it directly, without going through PerformZoom.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Y axis zoom range.
        /// </summary>
        PointMinMax YRange
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the maximum zoom level.
        /// </summary>
        int MaxZoomLevel
        {
            // Read-only upper limit on how deep zoom steps can go.
            get;
        }


        /// <summary>
        /// Gets the reference of the ChartControl.
        /// </summary>
        IChartControl Chart
        {
            get;
        }

        #region Method(s)

        /// <summary>
        /// This method will Zoom with the specified type.
        /// </summary>
        /// <param name="zoomType">Zoom Type.</param>
        /// <returns>Returns the boolean True meaning the operation happened successfully else false.</returns>
        bool PerformZoom(ZoomType zoomType);

        #endregion
    }

    #endregion
}
