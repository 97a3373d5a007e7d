using Solrato.Platform20.DAL.Entity.Models;
using System;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Adds and reads immobilization checkpoints; Add only stages the checkpoint, and nothing is
    /// written until Save is called.
    /// </summary>
    public interface IImmobilizationCheckpointService : IDisposable
    {
        /// <summary>
        /// Adds the specified immobilization checkpoint.
        /// </summary>
        /// <param name="immobilizationCheckpoint">The immobilization checkpoint.</param>
        void Add(ImmobilizationCheckpoint immobilizationCheckpoint);

        /// <summary>
        /// Gets the immobilization checkpoint.
        /// </summary>
        /// <param name="immobilizationCheckpointId">The immobilization check point identifier.</param>
        /// <returns>Immobilization checkpoint.</returns>
        ImmobilizationCheckpoint GetImmobilizationCheckpoint(Guid immobilizationCheckpointId);

        /// <summary>
        /// Saves this instantce.
        /// </summary>
        void Save();
    }
}
