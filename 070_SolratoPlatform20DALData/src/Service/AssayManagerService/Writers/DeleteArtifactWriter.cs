using Solrato.Platform20.Common.Resources.Exceptions;
using Solrato.Platform20.DAL.Entity.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Writers
{
    /// <summary>
    /// The writer to delete Artifact in a database.
    /// </summary>
    public class DeleteArtifactWriter
    {
        /// <summary>
        /// All three writers share one ContextManager, so the context and its pending changes are
        /// whatever it currently holds; each public change ends with TrySaveAndUndoOnFailure.
        /// </summary>
        private readonly ContextManager _contextManager;
        private DatabaseContext Context => _contextManager.Context;

        internal DeleteArtifactWriter(ContextManager contextManager)
        {
            _contextManager = contextManager;
        }

        /// <summary>
        /// Delete an artifact folder in the database.
        /// </summary>
        /// <param name="item">The folder to delete.</param>
        public void Remove(Folder item)
        {
            // The parameter is already typed Folder, so this only filters out null.
            if (!(item is Folder folder))
            {
                return;
            }

            // The parent is captured before detaching so the failure callback can reattach the
            // folder to the same parent.
            var parent = folder.ParentFolder;
            parent?.RemoveChildFolder(folder);

            ContextExceptionHandling.CatchKnownExceptions(
                () => Context.Folders.Remove(folder),
                () =>
                {
                    // Runs only when Remove throws a known exception, so the in-memory tree
                    // matches the database again.
                    parent?.AddChildFolder(folder); // Restore for exception handling
                    folder.ParentFolder = parent;   // Restore for exception handling
                });

            // The save result is ignored; callers get no signal whether the folder was deleted.
            _contextManager.TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// Delete a published folder in the database.
        /// </summary>
        /// <param name="item">The published folder to delete.</param>
        public void Remove(PublishedFolder item)
        {
            if (!(item is PublishedFolder folder))
            {
                return;
            }

            // Same detach-then-restore order as for Folder, applied to the published folder tree.
            var parent = folder.ParentFolder;
            parent?.RemoveChildFolder(folder);

            ContextExceptionHandling.CatchKnownExceptions(
                () => Context.PublishedFolders.Remove(folder),
                () =>
                {
                    parent?.AddChildFolder(folder); // Restore for exception handling
                    folder.ParentFolder = parent;   // Restore for exception handling
                });

            _contextManager.TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// Delete an specific <see cref="MethodTemplate"/>
        /// </summary>
        /// <param name="methodId">Id of the <see cref="MethodTemplate"/> to delete.</param>
        /// <param name="message">Error message.</param>
        /// <returns>True delete done, false otherwise.</returns>
        public bool DeleteMethodTemplate(Guid methodId, ref string message)
        {
            var methodTemplate = Context.MethodTemplates.FirstOrDefault(m => m.MethodTemplateId == methodId);
            if (methodTemplate == null)
            {
                message = KnownExceptionHandler.ItemNotFoundInDatabaseExceptionMessage;
                return false;
            }

            // DbSet.Remove returns the entity passed in, so this branch is reached only if EF
            // returns null.
            if (Context.MethodTemplates.Remove(methodTemplate) == null)
            {
                message = KnownExceptionHandler.ItemNotFoundInDatabaseExceptionMessage;
                return false;
            }

            return _contextManager.TrySaveAndUndoOnFailure() > 0;
        }

        /// <summary>
        /// Delete an specific <see cref="Run"/>
        /// </summary>
        /// <param name="runId">Id of the Run to delete.</param>
        /// /// <param name="message">Success or error message.</param>
        /// <returns>True delete done, false otherwise.</returns>
        public bool DeleteRun(Guid runId, ref string message)
        {
            var run = Context.Runs
                .Where(r => r.RunId == runId)
                .Include(r => r.Evaluations)
                .FirstOrDefault();

            if (run == null)
            {
                message = KnownExceptionHandler.ItemNotFoundInDatabaseExceptionMessage;
                return false;
            }

            // A run still linked to any evaluation is never deleted; the message lists every
            // evaluation path, one per line.
            if (run.Evaluations.Count > 0)
            {
                message = $"Run can't be removed because it's included in evaluation(s):{Environment.NewLine}";
                // Each line looks like "Root\Sub\EvalName", built by GetFullPath.
                message = run.Evaluations.Aggregate(message, (current, e) => current + GetFullPath(e) + Environment.NewLine);

                return false;
            }

            // Remove all detector reads linked to the run first
            foreach (var detectorRead in Context.DetectorReads.Where(dr => dr.Run != null && dr.Run.RunId == runId))
            {
                // Detector reads are removed before the run so the save does not hit a foreign key
                // on the run.
                ContextExceptionHandling.CatchKnownExceptions(() => Context.DetectorReads.Remove(detectorRead));
            }

            // A null result means a known exception was caught; no message is set here.
            if (ContextExceptionHandling.CatchKnownExceptions(() => Context.Runs.Remove(run)) == null)
            {
                return false;
            }

            // Returns true only if at least one row was written.
            return _contextManager.TrySaveAndUndoOnFailure() > 0;
        }

        /// <summary>
        /// Delete an specific <see cref="Evaluation"/>
        /// </summary>
        /// <param name="evaluationId">Id of the Evaluation to delete.</param>
        /// /// <param name="message">Success or error message.</param>
        /// <returns>True delete done, false otherwise.</returns>
        public bool DeleteEvaluation(Guid evaluationId, ref string message)
        {
            // Features, audit trails, versions and runs are loaded so that clearing them below
            // affects the tracked collections, not empty lazy ones.
            var evaluationsQuery = Context.Evaluations
                .Where(e => e.EvaluationId == evaluationId)
                .Include(e => e.EvaluationData.Features)
                .Include(e => e.EvaluationData.AuditTrailEvaluations)
                .Include(e => e.EvaluationDataVersions.Select(v => v.Features))
                .Include(e => e.EvaluationDataVersions.Select(v => v.AuditTrailEvaluationVersions))
                .Include(e => e.Runs);

            var eval = GetEvaluationForDeletionAndHandleMissingSelectRights(evaluationsQuery);

            if (eval == null)
            {
                message = KnownExceptionHandler.ItemNotFoundInDatabaseExceptionMessage;
                return false;
            }

            // The run links and feature links are cleared before removal so the save drops those
            // relationships along with the evaluation.
            eval.Runs.Clear();
            eval.EvaluationData?.Features?.Clear();

            foreach (var evalVersion in eval.EvaluationDataVersions)
            {
                evalVersion.Features?.Clear();
            }

            if (ContextExceptionHandling.CatchKnownExceptions(() => Context.Evaluations.Remove(eval)) == null)
            {
                message = KnownExceptionHandler.ItemNotFoundInDatabaseExceptionMessage;
                return false;
            }

            // Audit trail collections are loaded but not cleared; their fate on save depends on
            // the model's cascade rules.
            return _contextManager.TrySaveAndUndoOnFailure() > 0;
        }

        /// <summary>
        /// Delete an specific <see cref="Evaluation"/> in draft, thus setting <see cref="Evaluation.EvaluationData"/> to null.
        /// </summary>
        /// <param name="evaluationId">Id of the Evaluation to delete.</param>
        /// <returns>True delete done, false otherwise.</returns>
        public bool DeleteEvaluationDraft(Guid evaluationId)
        {
            // Only the draft data is detached; the evaluation row, its runs and its versions stay.
            var evaluationsQuery = Context.Evaluations
                .Where(e => e.EvaluationId == evaluationId)
                .Include(e => e.EvaluationData.Features)
                .Include(e => e.EvaluationData.AuditTrailEvaluations)
                .Include(e => e.Runs);

            var evaluation = GetEvaluationForDeletionAndHandleMissingSelectRights(evaluationsQuery);

            if (evaluation == null)
            {
                return false;
            }

            evaluation.EvaluationData?.Features?.Clear();
            // Setting EvaluationData to null is what discards the draft; when the save writes
            // nothing, the method returns false.
            evaluation.EvaluationData = null;

            return _contextManager.TrySaveAndUndoOnFailure() > 0;
        }

        /// <summary>
        /// Query given evaluations and handle for missing SELECT rights properly.
        /// </summary>
        /// <param name="evaluationsQuery">The query, usually with included properties.</param>
        /// <returns>The first <see cref="Evaluation"/> of the query, if any.</returns>
        private static Evaluation GetEvaluationForDeletionAndHandleMissingSelectRights(IQueryable<Evaluation> evaluationsQuery)
        {
            try
            {
                // Executing the query may fail when the user lacks SELECT rights on an included
                // table.
                return evaluationsQuery.FirstOrDefault();
            }
            catch (Exception exception)
            {
                // A rights failure reading data for deletion is reported as missing delete rights,
                // so the user sees one coherent reason.
                if (exception.InnerException is SqlException sqlException && ContextExceptionHandling.IsInsufficientDatabaseRightsException(sqlException))
                {
                    throw new DatabaseUpdateFailedInsufficientRightsException(sqlException)
                    {
                        Reason = ContextExceptionHandling.MissingDeleteRightsMessage
                    };
                }

                // Any other failure is rethrown unchanged.
                throw;
            }
        }

        /// <summary>
        /// Delete an specific <see cref="EvaluationTemplate"/>
        /// </summary>
        /// <param name="evaluationTemplateId">The Id of the EvaluationTemplate to delete.</param>
        /// /// <param name="message">Success or error message.</param>
        /// <returns>True delete done, false otherwise.</returns>
        public bool DeleteEvaluationTemplate(Guid evaluationTemplateId, ref string message)
        {
            var evaluationTemplate = Context.EvaluationTemplates
                .Where(e => e.EvaluationTemplateId == evaluationTemplateId)
                .Include(e => e.FeatureValues)
                .FirstOrDefault();
            if (evaluationTemplate == null)
            {
                message = KnownExceptionHandler.ItemNotFoundInDatabaseExceptionMessage;
                return false;
            }

            // Feature values are cleared first so their links are dropped along with the template.
            evaluationTemplate.FeatureValues?.Clear();

            if (Context.EvaluationTemplates.Remove(evaluationTemplate) == null)
            {
                message = KnownExceptionHandler.ItemNotFoundInDatabaseExceptionMessage;
                return false;
            }

            return _contextManager.TrySaveAndUndoOnFailure() > 0;
        }

        /// <summary>
        /// Get the names of the folders up in the hierarchy.
        /// </summary>
        /// <param name="folder">The folder to get the path about.</param>
        private static string GetAllPathNames(Folder folder)
        {
            if (folder == null)
            {
                return string.Empty;
            }

            var fullPath = folder.Name;
            // A folder with no ParentFolder ends the recursion; it is the root of the path.
            if (folder.ParentFolder == null)
            {
                return fullPath;
            }

            // Names are joined child first, e.g. "Sub|Root", and GetFullPath reverses them; the
            // recursion follows NormalParentFolder, while the stop test checks ParentFolder.
            fullPath += "|" + GetAllPathNames(folder.NormalParentFolder);

            return fullPath;
        }

        /// <summary>
        /// Get the full path of the evaluation.
        /// </summary>
        /// <param name="eval">Evaluation to get its path.</param>
        private static string GetFullPath(Evaluation eval)
        {
            // Example: "Sub|Root" becomes "Root\Sub\", then the evaluation name is appended. A
            // null folder gives "\" as the prefix.
            string folderPath = GetAllPathNames(eval.Folder).Split('|').AsEnumerable().Reverse().Aggregate(string.Empty, (current, name) => current + name + @"\");
            return folderPath + eval.Name;
        }
    }
}
