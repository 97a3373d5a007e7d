/*
 * Moves published procedures and folders within their folder trees, checks whether a name is
 * already used in a folder, exposes filtered queries and sorted lists, builds a browse record for
 * one run, and disposes the shared `_context`. Each move loads its entities, returns silently when
 * one is missing or when the move would put a folder inside its own subtree, updates navigation
 * properties and then calls TrySaveAndUndoOnFailure. On a known database failure, that method
 * replaces `_context` with a new instance, raises ContextRenewed and rethrows. Entities loaded
 * earlier belong to the disposed context. All data access goes through
 * ContextExceptionHandling.CatchKnownExceptions.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using Solrato.Platform20.Common.Resources;
using Solrato.Platform20.Common.Resources.Exceptions;
using Solrato.Platform20.DAL.Data.Service.BrowseData;
using Solrato.Platform20.DAL.Entity.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;

#pragma warning disable 1591
namespace Solrato.Platform20.DAL.Data.Service
{
    public partial class AssayManagerService : IDisposable
    {
        /// <summary>
        /// moves an PublishedProcedure to a different folder
        /// </summary>
        /// <param name="publishedProcedureId">the id of the PublishedProcedure to move</param>
        /// <param name="folderId">the id of the folder to move the PublishedProcedure to</param>
        public void MovePublishedProcedureToFolder(Guid publishedProcedureId, Guid folderId)
        {
            var publishedProcedure = ContextExceptionHandling.CatchKnownExceptions(() => _context.PublishedProcedures.FirstOrDefault(e => e.PublishedProcedureId == publishedProcedureId));
            // An unknown procedure or folder id ends the call with no exception and nothing saved.
            if (publishedProcedure == null)
            {
                return;
            }
            var publishedFolder = ContextExceptionHandling.CatchKnownExceptions(() => _context.PublishedFolders.Find(folderId));
            if (publishedFolder == null)
            {
                return;
            }
            // Only the navigation property is changed here; the database is not written until
            // TrySaveAndUndoOnFailure runs.
            publishedProcedure.Folder = publishedFolder;
            TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// moves a folder to a different folder
        /// </summary>
        /// <param name="folderId">the id of the folder to move</param>
        /// <param name="toFolderId">the id of the folder to move the folder to</param>
        public void MoveFolderToFolder(Guid folderId, Guid toFolderId)
        {
            var folder = ContextExceptionHandling.CatchKnownExceptions(() => _context.Folders.Find(folderId));
            var toFolder = ContextExceptionHandling.CatchKnownExceptions(() => _context.Folders.Find(toFolderId));
            // If either id is unknown, the method returns without any change or error.
            if (folder == null || toFolder == null)
            {
                return;
            }
            // A folder cannot be moved into itself or into one of its own descendants.
            for (var ancestor = toFolder; ancestor != null; ancestor = ancestor.NormalParentFolder)
            {
                // The walk starts at the target itself, so moving a folder into itself stops at
                // once. Example: with root A holding B and B holding C, moving A into C visits C,
                // then B, then A, finds A's id and returns. The loop ends at a folder whose
                // NormalParentFolder is null.
                if (ancestor.FolderId == folderId)
                {
                    return;
                }
            }
            // The old parent is captured before reassignment so the folder can still be removed
            // from that parent's child collection; null means the folder had no parent.
            var oldNullableParentFolder = folder.ParentFolder;
            folder.ParentFolder = toFolder;

            if (oldNullableParentFolder != null)
            {
                // Both sides of the relationship are updated in memory, so the old and new
                // parents' child collections match ParentFolder before saving.
                oldNullableParentFolder.RemoveChildFolder(folder);
            }
            toFolder.AddChildFolder(folder);
            TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// moves a published folder to a different folder
        /// </summary>
        /// <param name="folderId">the id of the folder to move</param>
        /// <param name="toFolderId">the id of the folder to move the folder to</param>
        public void MovePublishedFolderToPublishedFolder(Guid folderId, Guid toFolderId)
        {
            var folder = ContextExceptionHandling.CatchKnownExceptions(() => _context.PublishedFolders.Find(folderId));
            var toFolder = ContextExceptionHandling.CatchKnownExceptions(() => _context.PublishedFolders.Find(toFolderId));
            if (folder == null || toFolder == null)
            {
                return;
            }
            // A folder cannot be moved into itself or into one of its own descendants.
            for (var ancestor = toFolder; ancestor != null; ancestor = ancestor.PublishedParentFolder)
            {
                // Same cycle check as for normal folders, but it walks PublishedParentFolder.
                if (ancestor.FolderId == folderId)
                {
                    return;
                }
            }
            var oldNullableParentFolder = folder.ParentFolder;
            folder.ParentFolder = toFolder;

            if (oldNullableParentFolder != null)
            {
                oldNullableParentFolder.RemoveChildFolder(folder);
            }
            toFolder.AddChildFolder(folder);
            TrySaveAndUndoOnFailure();
        }


        /// <summary>
        /// Returns true only when an evaluation with exactly this name sits directly in the given
        /// folder; the test runs as an Any query in the database.
        /// </summary>
        public bool CheckIfEvaluationNameExists(string name, Guid folderId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                _context.Evaluations.Any(x => x.Name == name && x.Folder.FolderId == folderId));
        }

        public bool CheckIfRunNameExists(string name, Guid folderId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                _context.Runs.Any(x => x.Name == name && x.Folder.FolderId == folderId));
        }

        public bool CheckIfControlMethodExists(string name, Guid folderId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.MethodTemplates.Any(x => x.Name == name && x.Folder.FolderId == folderId));
        }

        public bool CheckIfEvalMethodExists(string name, Guid folderId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.EvaluationTemplates.Any(x => x.Name == name && x.Folder.FolderId == folderId));
        }

        /// <summary>
        /// This methode saves the context changes in a try and catchblock and if the operation fails the context is recreated
        /// </summary>
        private int TrySaveAndUndoOnFailure()
        {
            try
            {
                // Returns the count that SaveChanges reports. The catch filter handles only the
                // three listed exception types; any other exception propagates and leaves the
                // current context in place.
                return ContextExceptionHandling.CatchKnownExceptions(() => _context.SaveChanges());
            }
            catch (Exception ex) when (ex is DatabaseUpdateFailedException || ex is DatabaseConcurrencyException || ex is DatabaseLostConnectionException)
            {
                // Save changes failed => the wrong changes remain in the context, so dispose the context and renew it
                _context?.Dispose();

                // The new context uses the connection string from UsedConnectionString, and it
                // tracks nothing from the old one, so the failed changes are dropped.
                _context = new GallavikOriginalContext(GallavikOriginalContext.UsedConnectionString());
                // Subscribers are told that `_context` now refers to a new instance.
                ContextRenewed?.Invoke(this);

                // The original exception is rethrown after the renewal, so callers still see the
                // save as failed.
                throw;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public IQueryable<MethodTemplate> GetMatchedMethods(Expression<Func<MethodTemplate, bool>> predicate)
        {
            // Only the query is built inside CatchKnownExceptions; it runs when the caller
            // enumerates it, outside that wrapper, and against the context that was current when
            // it was built.
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.MethodTemplates.Where(predicate));
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public IQueryable<Run> GetMatchedRuns(Expression<Func<Run, bool>> predicate)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.Runs.Where(predicate));
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public IQueryable<Evaluation> GetMatchedEvaluations(Expression<Func<Evaluation, bool>> predicate)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.Evaluations.Where(predicate));
        }

        public List<Instrument> InstrumentList()
        {
            // The list is materialized and sorted by name before it is returned.
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.Instruments.OrderBy(i => i.Name).ToList());
        }

        public List<SolratoUser> UserList()
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.SolratoUsers.OrderBy(u => u.FullName).ToList());
        }

        public RunBrowseDataDal GetRun(Guid runId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                // Related entities are eager-loaded so the mapping below can read them without
                // further lazy queries.
                var run = _context.Runs.Where(r => r.RunId == runId)
                .Include(r => r.CreatedBySolratoUser)
                .Include(r => r.RunType)
                .Include(r => r.ModifiedBySolratoUser)
                .Include(r => r.Folder)
                .Include(r => r.Version)
                .Include(v => v.RunType)
                .Include(v => v.Instrument)
                .Include(r => r.PublishedVersion)
                .FirstOrDefault();

                // An unknown run id yields null rather than an exception.
                if (run == null)
                {
                    return null;
                }
                // Folder and Instrument are read without null checks, while Version and
                // PublishedVersion are optional; with no published version,
                // PublishedProcedureVersion is 0. RunType is chosen by the first test that
                // matches: a published version, then service mode, then a tool-driver run of the
                // system-check type, then an immobilization application, then a plain Run. For
                // example, a run with no published version whose type requires service mode
                // becomes ServiceMode even if its application is immobilization.
                return new RunBrowseDataDal
                           {
                               RunId = run.RunId,
                               FolderId = run.Folder.FolderId,
                               Name = run.Name,
                               Description = run.Description,
                               CreatedDate = run.CreateDate,
                               ModifiedDate = run.ModifiedDate,
                               CreatedByUser = run.CreatedBySolratoUser,
                               ModifiedByUser = run.ModifiedBySolratoUser,
                               SoftwareName = run.Version?.ProductName,
                               SoftwareVersion = run.Version?.SoftwareVersion,
                               InstrumentType = run.Instrument.Type,
                               InstrumentId = run.Instrument.InstrumentId,
                               PublishedProcedureId = run.PublishedVersion?.PublishedProcedureId,
                               PublishedProcedureVersion = run.PublishedVersion?.VersionNumber ?? 0,
                               RunState = run.State.ToString(),
                               IsDone = Run.RunIsDone(run.State),
                               RunType = run.PublishedVersion != null ? RunTypeBrowseDataDal.RunFromPublishedProcedure :
                                    run.RunType.ServiceModeRequired ? RunTypeBrowseDataDal.ServiceMode :
                                    run.RunType.Application == ToolDriverRunTypeApplication &&
                                    run.RunType.TypeOfRun == ToolIdSystemCheck ? RunTypeBrowseDataDal.SystemCheck :
                                    run.RunType.Application == ImmobilizationRunTypeApplication ? RunTypeBrowseDataDal.ImmobilizationRun :
                                    RunTypeBrowseDataDal.Run

                           };
            });
        }


        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization follows the standard dispose pattern, since Dispose(true)
            // has already released the context.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only a call from Dispose releases the context.
            if (!disposing) { return; }
            // A second Dispose finds `_context` null and returns, so repeated calls do nothing.
            if (_context == null) { return; }

            _context.Dispose(); // Always dispose the context.
            _context = null;
        }

        #endregion

        /// <summary>
        /// Builds the folder's name followed by each ancestor's name, joined by '|', with the
        /// innermost name first. Example: C inside B inside root A gives "C|B|A". A null folder
        /// gives an empty string.
        /// </summary>
        public static string GetAllPathNames(Folder folder)
        {
            if (folder == null)
            {
                return string.Empty;
            }
            string ret = folder.Name;
            if (folder.ParentFolder == null)
            {
                return ret;
            }
            // Recursion stops at a folder whose ParentFolder is null, but it climbs through
            // NormalParentFolder.
            ret += "|" + GetAllPathNames(folder.NormalParentFolder);
            return ret;
        }

        private static string GetFullPath(Evaluation eval)
        {
            // The '|' chain is reversed to root-first order, and each name is followed by a
            // backslash. "C|B|A" becomes "A\B\C\", and the evaluation name is then appended to
            // give "A\B\C\Eval". With a null folder, the split yields one empty name, so the
            // result is "\Eval".
            var fullPath = GetAllPathNames(eval.Folder).Split('|').Reverse().Aggregate(string.Empty, (current, name) => current + (name + @"\"));
            fullPath += eval.Name;
            return fullPath;
        }

        private bool RunHasEvaluations(Guid runId)
        {
            // Loads every evaluation linked to the run and reports whether there is at least one.
            var evals = ContextExceptionHandling.CatchKnownExceptions(() => (from e in _context.Evaluations where e.Runs.Any(r => r.RunId == runId) select e).ToList());
            return evals.Count > 0;
        }

        public void ChangeRunToFailedState(Guid runId)
        {
            // The run and its activity history are looked up separately, so either can be marked
            // failed while the other is missing.
            var run = ContextExceptionHandling.CatchKnownExceptions(() => _context.Runs.FirstOrDefault(r => r.RunId == runId));
            if (run != null)
            {
                run.State = RunState.Failed;
            }
            var activityHistoryForRun = ContextExceptionHandling.CatchKnownExceptions(() => _context.ActivityHistories.FirstOrDefault(r => r.ExternalId == runId));
            if (activityHistoryForRun != null)
            {
                // Nothing is saved here; the Failed state reaches the database only through a
                // later SaveChanges on this same context, and a context renewal before that
                // discards it.
                activityHistoryForRun.State = RunState.Failed;
            }
        }
    }
}
#pragma warning restore 1591
