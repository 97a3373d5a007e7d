namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Enumerates the various type of image formats in which chart can be saved.
    /// </summary>
    public enum ChartSavingFormat
    {
        /// <summary>
        /// Image format bitmap.
        /// </summary>
        Bmp,
        /// <summary>
        /// Image format Jpeg.
        /// </summary>
        Jpg,
        /// <summary>
        /// Image format Gif.
        /// </summary>
        Gif,
        /// <summary>
        /// Image format Portable Network Graphic.
        /// </summary>
        Png,
        /// <summary>
        /// Image format Tiff.
        /// </summary>
        Tiff,
        /// <summary>
        /// Image format Windows Media Photo.
        /// </summary>
        Wmp,
        /// <summary>
        /// Image format Microsoft XPS document.
        /// </summary>
        Xps,
        /// <summary>
        /// Image format Xaml which shall save the chart as xaml string data without image quality lose.
        /// </summary>
        Xaml
    }
}
