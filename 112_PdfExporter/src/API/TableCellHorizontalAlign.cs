namespace PdfExporter.API
{
    #region enum TableCellHorizontalAlign

    /// <summary>
    /// Horizontal alignment for table cell content
    /// </summary>
    public enum TableCellHorizontalAlign
    {
        /// <summary>The content is left-aligned (default behavior)</summary>
        Left = 0,
        /// <summary>The content is horizontally centered</summary>
        Center = 1,
        /// <summary>The content is right-aligned</summary>
        Right = 2,
    }

    #endregion
}
