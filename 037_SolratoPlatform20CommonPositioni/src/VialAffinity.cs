namespace Solrato.Platform20.Common.Positioning
{
    /// <summary> type of Elution volume </summary>
    public enum VialAffinity
    {
        /// <summary> Small Elution volume </summary>
        Small,

        /// <summary> Large Elution volume </summary>
        Large,
    }
}
