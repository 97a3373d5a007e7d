namespace Solrato.Platform20.Common.Positioning
{
    /// <summary>
    /// Group position
    /// </summary>
    public enum GroupPosition
    {
        /// <summary>
        /// Last
        /// </summary>
        Last = 0,

        /// <summary>
        /// After last of same type
        /// </summary>
        AfterLastOfSameType = 1
    }
}
