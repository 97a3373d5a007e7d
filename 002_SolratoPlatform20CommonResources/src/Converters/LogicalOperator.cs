namespace Solrato.Platform20.Common.Resources.Converters
{
    /// <summary>
    /// Describes a logical operator.
    /// </summary>
    public enum LogicalOperator
    {
        /// <summary>
        /// Sets how several conditions combine: all must hold (And) or any one (Or).
        /// </summary>
        And,
        Or
    }
}
