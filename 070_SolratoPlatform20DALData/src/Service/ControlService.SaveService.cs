namespace Solrato.Platform20.DAL.Data.Service
{
    using Solrato.Platform20.Common.Resources.Exceptions;
    using Solrato.Platform20.Common.Services;
    using System;
    using System.Data.Entity;
    using System.Linq;

    /// <summary>
    /// The control service as the save service of a run opened in the control software, and the
    /// duplicate-cycle check done when a run is opened.
    /// </summary>
    public partial class ControlService : ISaveService
    {
        public bool SavingSupported => true;

        public void MarkForDelete(object entity)
        {
            // Removed from its set; the row is deleted on the next Save.
            ContextExceptionHandling.CatchKnownExceptions(() =>
                _context.Set(entity.GetType()).Remove(entity));
        }

        public SaveResult TrySave()
        {
            try
            {
                Save();
                return SaveResult.Success;
            }
            catch (DatabaseConcurrencyException)
            {
                return SaveResult.ConcurrentUpdateFailure;
            }
            catch (DatabaseLostConnectionException)
            {
                return SaveResult.ConnectionFailure;
            }
            catch (DatabaseUpdateFailedException)
            {
                return SaveResult.UnknownFailure;
            }
        }

        /// <summary>
        /// Whether two or more cycles of the run share one cycle number.
        /// </summary>
        public bool AnyDuplicateCycleInRun(Guid runId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                _context.Cycles
                    .Where(c => c.Run.RunId == runId)
                    .GroupBy(c => c.CycleNumber)
                    .Any(g => g.Count() > 1));
        }
    }
}
