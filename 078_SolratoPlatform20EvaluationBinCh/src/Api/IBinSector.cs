namespace Solrato.Platform20.Evaluation.BinChart.Api
{
    /// <summary>
    /// A simple representation of a sector in the binning chart. Each sector is identified with an ID.
    /// Sectors may be labeled with marker or with optional text. Sectors may have optional tooltips and
    /// can be copied to Windows clipboard as text
    /// </summary>
    public interface IBinSector
    {
        /// <summary>
        /// Textual identification of the sector (e.g. sample name or Experimental group name)
        /// </summary>
        string Text { get; }
        /// <summary>
        /// Identification of the Tag text
        /// </summary>
        int TagIndex { get; }
        /// <summary>
        /// Optional text to appear as tool-tip when user hoovers the sector area with mouse
        /// </summary>
        string ToolTip { get; }
        /// <summary>
        /// Identification of the tag displayed at the background of the sector
        /// </summary>
        string TagText { get; }
        /// <summary>
        /// Represents existing marker of the specific sector in the figure
        /// </summary>
        bool HasMarker { get; }
    }
}
