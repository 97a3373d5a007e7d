namespace Mimera.GALSATIX.Chart.Zoom
{
    /// <summary>
    /// class to handle chart zoom operations
    /// </summary>
    internal class ChartZoom : IZoom
    {
        /// <summary>
        /// Gets chart owner of this fie
        /// </summary>
        public IChartControl Chart { get; private set; }

        /// <summary>
        /// initializes a new instance of <see cref="ChartZoom"/>
        /// </summary>
        /// <param name="chartParam">instance of <see cref="IChartControl"/></param>
        public ChartZoom(IChartControl chartParam)
        {
            // by default, zoom is allowed (only helper method is provided not auto handler)
            this.IsZoomEnabled = true;
            // Five is only a starting value; the setter is public and ZoomHandler.CanZoomFurther
            // compares the axes' current zoom level against it.
            this.MaxZoomLevel = 5;
            this.Chart = chartParam;
        }

        #region IZoom Members

        /// <summary>
        /// Gets a value indicating whether zooming is enabled for this chart
        /// </summary>
        public bool IsZoomEnabled { get; private set; }

        /// <summary>
        /// This property holds x-axis min and max values between which zoom should be done
        /// </summary>
        public PointMinMax XRange { get; set; }

        /// <summary>
        /// This property holds y-axis min and max values between which zoom should be done
        /// </summary>
        public PointMinMax YRange { get; set; }

        /// <summary>
        /// Gets/sets maximum zoom level that a chart supports in Zoom In
        /// </summary>
        public int MaxZoomLevel { get; set; }

        /// <summary>
        /// Performs the specified <paramref name="zoomType"/> on chart. 
        /// <para>This method works based on zoom in and zoom out related properties</para>
        /// </summary>
        /// <param name="zoomType">Zoom operation to perform</param>
        /// <returns>true on success otherwise false</returns>
        public bool PerformZoom(ZoomType zoomType)
        {
            // Any ZoomType other than ZoomIn or ZoomOut falls through to the final return of
            // false.
            if (zoomType == ZoomType.ZoomIn)
            {
                /*
                Notes:
                * Because of issues in converting new range to logical DPI range, following condition 
                should be made to work by considering +2 limits,

                NP: min= 4.326258730384E+220, max= 4.326258730386E+220, Interval= 9.89115082307079E+215
                because when it converted to logical DPI of 96, it becomes min= 3.74077439256554E+218, 
                max= 3.74077439256555E+218
                */

                if ((XRange.MinimumValue + 2) > XRange.MaximumValue ||
                    (YRange.MinimumValue + 2) > YRange.MaximumValue)
                {
                    return false;
                }

                // XRange and YRange must be set before a zoom in; the check above reads them and
                // throws if either is null.
                this.Chart.UpdateAxesForZoom(XRange, YRange);
                return true;
            }
            else if (zoomType == ZoomType.ZoomOut)
            {
                // Zoom out is refused when the chart reports no zoom, so UndoZoom is never called
                // on an unzoomed chart.
                if (!this.Chart.IsChartZoomed)
                {
                    return false;
                }

                this.Chart.UndoZoom();
                return true;
            }

            return false;
        }

        #endregion
    }
}
