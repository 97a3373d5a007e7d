using System;

namespace Solrato.Platform20.Common.Services
{
    public interface ISaveService
        : IDisposable
    {
        /// <summary>
        /// Check this flag before calling Save or TrySave.
        /// </summary>
        bool SavingSupported { get; }
        /// <summary>
        /// The entity is deleted on the next save, not straight away.
        /// </summary>
        void MarkForDelete(object entity);

        /// <summary>
        /// Saves the changes in the context
        /// </summary>
        void Save();

        /// <summary>
        /// Saves the changes in the context
        /// </summary>
        /// <returns>Reason of a save failure</returns>
        SaveResult TrySave();
    }

    /// <summary>
    /// ConcurrentUpdateFailure means another writer changed the data first.
    /// </summary>
    public enum SaveResult
    {
        Success,
        ConcurrentUpdateFailure,
        ConnectionFailure,
        UnknownFailure,

        /// <summary>
        /// Other names callers use for the results above.
        /// </summary>
        UpdateConflict = ConcurrentUpdateFailure,
        DatabaseError = ConnectionFailure,
        UnknownError = UnknownFailure
    }
}
