using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    /// <summary>
    /// Specifies that the derivee supports GxP locking.
    /// </summary>
    /// <seealso cref="IGxPFeature"/>
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PLock", Justification = "GxP is the accepted term and casing")]
    public enum GxPLockState
    {
        /// <summary>
        /// Zero value: the instance does not take part in GxP locking at all.
        /// </summary>
        None,

        /// <summary>
        /// The instance is lockable.
        /// </summary>
        Lockable,

        /// <summary>
        /// The instance is locked.
        /// </summary>
        /// <remarks>
        /// Locked instances are read-only.
        /// </remarks>
        Locked,
    }
}
