/*
 * Wraps an Entity Framework DatabaseContext to add and fetch immobilization checkpoints, and sends
 * each call through ContextExceptionHandling.CatchKnownExceptions. Add only stages the entity in
 * the context. Nothing reaches the database until Save, which rethrows any SystemException as
 * DatabaseException. The instance owns the context and disposes it, so the instance must not be
 * used after Dispose.
 */
using System;
using System.Data.Entity;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    internal class ImmobilizationCheckpointService : IImmobilizationCheckpointService, IDisposable
    {
        private DatabaseContext _context;

        /// <summary>
        /// This constructor creates and owns a new context. The protected constructor lets a
        /// subclass pass in its own context, which Dispose still disposes.
        /// </summary>
        public ImmobilizationCheckpointService(string connectionString) : this(new DatabaseContext(connectionString))
        {
        }

        protected ImmobilizationCheckpointService(DatabaseContext context)
        {
            _context = context;
        }

        public void Add(ImmobilizationCheckpoint immobilizationCheckpoint)
        {
            ContextExceptionHandling.CatchKnownExceptions(() => _context.ImmobilizationCheckpoints.Add(immobilizationCheckpoint));
        }

        public ImmobilizationCheckpoint GetImmobilizationCheckpoint(Guid immobilizationCheckpointId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => GetImmobilizationCheckpointPrivate(immobilizationCheckpointId));
        }

        private ImmobilizationCheckpoint GetImmobilizationCheckpointPrivate(Guid immobilizationCheckpointId)
        {
            var checkpoint = _context.ImmobilizationCheckpoints.Find(immobilizationCheckpointId);
            // Find returns null for an unknown id. Returning early here avoids calling Entry on
            // null.
            if (checkpoint == null)
            {
                return null;
            }
            // Explicitly loads the checkpoint's spots through a query ordered by FlowChannel and
            // then FlowCell, so they are present on the returned checkpoint.
            _context.Entry(checkpoint).Collection(c => c.Spots).Query().OrderBy(s => s.FlowChannel).ThenBy(s => s.FlowCell).Load();

            return checkpoint;
        }

        public void Save()
        {
            try
            {
                ContextExceptionHandling.CatchKnownExceptions(() => _context.SaveChanges());
            }
            catch (SystemException ex)
            {
                throw new DatabaseException(ex.Message, ex);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            if (_context == null)
            {
                return;
            }

            _context.Dispose();
            // Clearing the field makes a second Dispose call do nothing.
            _context = null;
        }
    }
}
