namespace Solrato.Platform20.Common.Positioning
{
    /// <summary>
    /// Rows sized to a command's channels, and the kind of series a row was grouped into.
    /// </summary>
    public partial class PositioningRow
    {
        /// <summary>
        /// A row of numberOfVials empty vials for the given lock, volume and row type.
        /// </summary>
        public PositioningRow(bool positionLocked, double volume, PositionRowType positionRowType, int numberOfVials) : this(numberOfVials)
        {
            LockedPosition = positionLocked;
            Volume = new FixedDecimal(volume);
            PositionRowType = positionRowType;
        }

        /// <summary>
        /// Name of the series finder that gave the row its SeriesId; null when the row is in no series.
        /// </summary>
        public string SeriesType { get; set; }
    }
}
