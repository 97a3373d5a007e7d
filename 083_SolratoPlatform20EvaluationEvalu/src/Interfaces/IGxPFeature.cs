namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    /// <summary>
    /// Specifies that the derivee supports GxP locking.
    /// </summary>
    public interface IGxPFeature
    {
        /// <summary>
        /// Gets the lock state.
        /// </summary>
        GxPLockState LockState { get; }

        /// <summary>
        /// Gets whether it is lockable.
        /// </summary>
        bool IsLockable { get; }

        /// <summary>
        /// Gets whether it is locked.
        /// </summary>
        /// <remarks>Returns false when not lockable.  The instance is read-only when this is true.</remarks>
        bool IsLocked { get; }
    }
}
