/*
 * Looks up, deletes, renames, re-describes and moves method templates, runs, evaluations and
 * evaluation templates through the shared _context, and can roll back the context's pending
 * changes. Most lookups and removals are wrapped in ContextExceptionHandling.CatchKnownExceptions.
 * Deletes, renames, moves and UpdateMethodTemplateDescription end in TrySaveAndUndoOnFailure. The
 * other Update*Description methods only change tracked entities and leave saving to a later call.
 * Several deletes first clear child collections or remove dependent rows before removing the
 * parent. UndoChanges resets entity states first and then relationship entries.
 */
using Common.Resources.Helpers;
using Solrato.Platform20.DAL.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Solrato.Platform20.DAL.Data.Service
{
    public partial class AssayManagerService : IDisposable
    {
        /// <summary>
        /// Find checks entities already tracked by _context before querying the database, so a user
        /// added but not yet saved can be returned.
        /// </summary>
        public virtual DAL.Entity.Models.SolratoUser GetSolratoUser(Guid userId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.SolratoUsers.Find(userId));
        }

        public virtual DAL.Entity.Models.Version GetVersion(Guid versionId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.Versions.Find(versionId));
        }

        /// <summary>
        /// Reverts every pending change in _context without touching the database, then resets
        /// independent association entries, which the DbContext change tracker does not list.
        /// </summary>
        public void UndoChanges()
        {
            // ToList copies the entries first, because changing an entry's state while enumerating
            // the tracker's live sequence would alter that sequence.
            foreach (var entry in _context.ChangeTracker.Entries().Where(c => c.State != EntityState.Unchanged).ToList())
            {
                switch (entry.State)
                {
                    // A new entity has no stored values to restore, so it is dropped from
                    // tracking.
                    case EntityState.Added:
                        entry.State = EntityState.Detached;
                        break;
                    // The state becomes Unchanged before the values are copied back. A deleted
                    // entry's current values cannot be set, so this order is needed.
                    case EntityState.Deleted:
                        entry.State = EntityState.Unchanged;
                        entry.CurrentValues.SetValues(entry.OriginalValues);
                        break;
                    // Values are restored while the entry is still Modified, then marked Unchanged
                    // so the next save issues no update for it.
                    case EntityState.Modified:
                        entry.CurrentValues.SetValues(entry.OriginalValues);
                        entry.State = EntityState.Unchanged;
                        break;
                }
            }

            // Runs after the entity loop so that relationship entries are reset against entities
            // that are already restored or detached.
            RejectNavigationChanges();
        }

        /// <summary>
        /// Works on the underlying ObjectContext, because association rows without a foreign key
        /// property appear only in its ObjectStateManager.
        /// </summary>
        private void RejectNavigationChanges()
        {
            var context = ((IObjectContextAdapter)_context).ObjectContext;
            // The query is lazy and is evaluated in the second loop, after the added relationships
            // have been deleted. Relationships whose end is only a key stub are skipped.
            var deletedRelations = context.ObjectStateManager
                    .GetObjectStateEntries(EntityState.Deleted)
                    .Where(e => e.IsRelationship && !RelationshipContainsKeyEntry(e));

            var addedRelations = context.ObjectStateManager
                .GetObjectStateEntries(EntityState.Added)
                .Where(e => e.IsRelationship);

            // Deleting an Added relationship entry removes it from tracking instead of scheduling
            // a database delete.
            foreach (var entry in addedRelations)
            {
                entry.Delete();
            }

            // A deleted link between two tracked entities is restored by marking it Unchanged
            // again.
            foreach (var entry in deletedRelations)
            {
                entry.ChangeState(EntityState.Unchanged);
            }
        }

        /// <summary>
        /// A relationship entry's original values hold the two ends' EntityKeys at positions 0 and
        /// 1. An end whose state entry has a null Entity is a key-only stub, not a loaded entity.
        /// </summary>
        private bool RelationshipContainsKeyEntry(ObjectStateEntry stateEntry)
        {
            var objectContext = ((IObjectContextAdapter)_context).ObjectContext;
            return new[] { stateEntry.OriginalValues[0], stateEntry.OriginalValues[1] }
                .Any(key => objectContext.ObjectStateManager.GetObjectStateEntry(key).Entity == null);
        }

        /// <summary>
        /// Reports whether the given object is tracked as new and not yet saved. _context.Entry
        /// attaches an untracked object as Detached, so such objects report false.
        /// </summary>
        public bool IsInAddedState(object poco)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.Entry(poco).State == EntityState.Added);
        }

        public DAL.Entity.Models.Folder GetFolder(Guid folderId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.Folders.Find(folderId));
        }

        /// <summary>
        /// Returns false when no template has the id or Remove yields null. Otherwise it returns
        /// true only if TrySaveAndUndoOnFailure reports more than zero.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are rethrown after recreating context in ReportErrorAndRecreateContext()")]
        public bool DeleteMethodTemplate(Guid methodId)
        {
            var method = _context.MethodTemplates.FirstOrDefault(m => m.MethodTemplateId == methodId);
            if (method == null)
            {
                return false;
            }

            if (_context.MethodTemplates.Remove(method) == null)
            {
                return false;
            }

            return TrySaveAndUndoOnFailure() > 0;
        }

        /// <summary>
        /// Refuses to delete a run that any evaluation still uses, and lists those evaluations in
        /// message. Otherwise it removes the run's detector reads and the run in one save.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are rethrown after recreating context in ReportErrorAndRecreateContext()")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#")]
        public bool DeleteRun(Guid runId, ref string message)
        {
            var run = _context.Runs.Where(r => r.RunId == runId).Include(r => r.Evaluations).FirstOrDefault();
            if (run == null)
            {
                return false;
            }

            // Evaluations are eagerly loaded above, so the count reflects the stored links and not
            // a lazily loaded collection.
            if (run.Evaluations.Count > 0)
            {
                message = "Run can't be removed because it's included in evaluation(s):" + Environment.NewLine;
                // Builds one line per evaluation after the header. With two evaluations, message
                // ends up as the header line followed by each GetFullPath result on its own line.
                message = run.Evaluations.Aggregate(message, (current, e) => current + GetFullPath(e) + Environment.NewLine);

                return false;
            }

            // Detector reads reference the run and are removed so the save does not leave rows
            // pointing to a deleted run. They are marked in the same save as the run.
            foreach (var detectorRead in _context.DetectorReads.Where(dr => dr.Run != null && dr.Run.RunId == runId))
            {
                ContextExceptionHandling.CatchKnownExceptions(() => _context.DetectorReads.Remove(detectorRead));
            }

            // A null result from the wrapped Remove, including one caused by a caught exception,
            // ends the delete without saving. Detector reads already marked stay pending in
            // _context.
            if (ContextExceptionHandling.CatchKnownExceptions(() => _context.Runs.Remove(run)) == null)
            {
                return false;
            }

            return TrySaveAndUndoOnFailure() > 0;
        }

        /// <summary>
        /// Loads the evaluation with its runs, features, data versions and their audit entries,
        /// then clears those collections before removing the evaluation itself.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are rethrown after recreating context in ReportErrorAndRecreateContext()")]
        public bool DeleteEvaluation(Guid evaluationId)
        {
            // The Include calls are needed so that the following Clear calls act on loaded
            // collections. Clearing an unloaded navigation would remove nothing.
            var eval = _context.Evaluations.Where(e => e.EvaluationId == evaluationId)
                .Include(e => e.EvaluationData.Features)
                .Include(e => e.EvaluationDataVersions.Select(v => v.Features))
                .Include(e => e.EvaluationDataVersions.Select(v => v.AuditTrailEntrys))
                .Include(e => e.Runs)
                .FirstOrDefault();
            if (eval == null)
            {
                return false;
            }

            // remove record from many-to-many table
            eval.Runs.Clear();

            // EvaluationData or its Features may be null, in which case that clear is skipped.
            eval.EvaluationData?.Features?.Clear();
            foreach (var versionData in eval.EvaluationDataVersions)
            {
                versionData.AuditTrailEntrys?.Clear();
                versionData.Features?.Clear();
            }

            // True only if the save reports more than zero affected entries after removing the
            // evaluation.
            if (ContextExceptionHandling.CatchKnownExceptions(() => _context.Evaluations.Remove(eval)) == null)
            {
                return false;
            }

            return TrySaveAndUndoOnFailure() > 0;
        }

        /// <summary>
        /// FeatureValues are loaded and cleared before the template is removed, so that the links
        /// are removed in the same save.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are rethrown after recreating context in ReportErrorAndRecreateContext()")]
        public bool DeleteEvaluationTemplate(Guid evaluationTemplateId)
        {
            var evalTemplate = _context.EvaluationTemplates.Where(e => e.EvaluationTemplateId == evaluationTemplateId)
                .Include(e => e.FeatureValues)
                .FirstOrDefault();
            if (evalTemplate == null)
            {
                return false;
            }

            evalTemplate.FeatureValues?.Clear();

            if (_context.EvaluationTemplates.Remove(evalTemplate) == null)
            {
                return false;
            }

            return TrySaveAndUndoOnFailure() > 0;
        }

        /// <summary>
        /// The rename methods return silently if the id is unknown or the name already matches, so
        /// no save is issued for a no-op. Equals is case-sensitive, so changing only letter case
        /// still saves.
        /// </summary>
        public void RenameMethodTemplate(Guid id, string name)
        {
            var method = ContextExceptionHandling.CatchKnownExceptions(() => _context.MethodTemplates.FirstOrDefault(m => m.MethodTemplateId == id));
            if (method == null)
            {
                return;
            }

            if (method.Name.Equals(name))
            {
                return;
            }

            method.Name = name;
            TrySaveAndUndoOnFailure();
        }

        public void RenameRun(Guid id, string name)
        {
            var run = ContextExceptionHandling.CatchKnownExceptions(() => _context.Runs.Find(id));
            if (run == null)
            {
                return;
            }

            if (run.Name.Equals(name))
            {
                return;
            }

            run.Name = name;
            TrySaveAndUndoOnFailure();
        }

        public void RenameEvaluation(Guid id, string name)
        {
            var eval = ContextExceptionHandling.CatchKnownExceptions(() => _context.Evaluations.FirstOrDefault(e => e.EvaluationId == id));
            if (eval == null)
            {
                return;
            }

            if (eval.Name.Equals(name))
            {
                return;
            }

            eval.Name = name;
            TrySaveAndUndoOnFailure();
        }

        public void RenameEvaluationTemplate(Guid id, string name)
        {
            var evalTemplate = ContextExceptionHandling.CatchKnownExceptions(() => _context.EvaluationTemplates.FirstOrDefault(e => e.EvaluationTemplateId == id));
            if (evalTemplate == null)
            {
                return;
            }

            if (evalTemplate.Name.Equals(name))
            {
                return;
            }

            evalTemplate.Name = name;
            TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// When the stored Description is null, the null-conditional yields null, ?? gives false,
        /// and a save follows even if the new description is also null.
        /// </summary>
        public void UpdateMethodTemplateDescription(Guid id, string description)
        {
            var method = ContextExceptionHandling.CatchKnownExceptions(() => _context.MethodTemplates.FirstOrDefault(m => m.MethodTemplateId == id));
            if (method == null)
            {
                return;
            }

            if (method.Description?.Equals(description) ?? false)
            {
                return;
            }

            method.Description = description;
            TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// Evaluated as a database query, so it reflects stored state and not unsaved edits in
        /// _context.
        /// </summary>
        public bool IsRunInRunningState(Guid itemId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.Runs.Any(x => x.RunId == itemId && x.State == Entity.Models.RunState.Running));
        }

        /// <summary>
        /// Sets the description on the tracked run only. It stays pending until something saves
        /// _context.
        /// </summary>
        public void UpdateRunDescription(Guid id, string description)
        {
            var run = ContextExceptionHandling.CatchKnownExceptions(() => _context.Runs.Find(id));
            if (run == null)
            {
                return;
            }

            run.Description = description;
        }

        /// <summary>
        /// EvaluationData is included because the description lives on that related entity and not
        /// on the evaluation row.
        /// </summary>
        public void UpdateEvaluationDescription(Guid id, string description)
        {
            var eval = ContextExceptionHandling.CatchKnownExceptions(() => _context.Evaluations.Where(e => e.EvaluationId == id).Include(ee => ee.EvaluationData).FirstOrDefault());
            if (eval == null)
            {
                return;
            }

            eval.EvaluationData.Description = description;
        }

        /// <summary>
        /// Unlike its siblings, this lookup is not wrapped in CatchKnownExceptions. Nothing is
        /// saved here.
        /// </summary>
        public void UpdateEvaluationTemplateDescription(Guid id, string description)
        {
            var eval = _context.EvaluationTemplates.FirstOrDefault(e => e.EvaluationTemplateId == id);
            if (eval == null)
            {
                return;
            }

            eval.Description = description;
        }

        /// <summary>
        /// Checks only that both ids are non-empty. No lookup of the evaluation or user takes
        /// place.
        /// </summary>
        public static bool ControlDeleteRightsForEvaluation(Guid evaluationId, Guid userId)
        {
            return evaluationId != Guid.Empty && userId != Guid.Empty;
        }

        public static bool ControlDeleteRightsForMethodTemplate(Guid templateId, Guid userId)
        {
            return templateId != Guid.Empty && userId != Guid.Empty;
        }

        /// <summary>
        /// Returns false for an unknown run. For a run with evaluations, further checks follow, and
        /// the final result depends on both ids being non-empty.
        /// </summary>
        public bool ControlDeleteRightsForRun(Guid runId, Guid userId)
        {
            var run = ContextExceptionHandling.CatchKnownExceptions(() => _context.Runs.Find(runId));

            if (run == null)
            {
                return false;
            }

            // RunHasEvaluations decides whether the extra checks apply at all.
            if (RunHasEvaluations(runId))
            {
                // When the current process name contains "Control", a run that has evaluations is
                // never deletable.
                if (Process.GetCurrentProcess().ProcessName.Contains("Control"))
                {
                    return false;
                }
                var runFromDb = ContextExceptionHandling.CatchKnownExceptions(() => _context.Runs.Where(r => r.RunId == runId).Include(r => r.Evaluations).FirstOrDefault());

                // Refused if any linked evaluation fails its own check. A null run from the reload
                // makes ?. yield null, and ?? turns that into false, so the check passes.
                if (runFromDb?.Evaluations.Any(e => !ControlDeleteRightsForEvaluation(e.EvaluationId, userId)) ?? false)
                {
                    return false;
                }
            }

            // Uses & rather than &&, so both comparisons are evaluated. The result is the same as
            // &&.
            return runId != Guid.Empty & userId != Guid.Empty;
        }

        /// <summary>
        /// Both the template and the target folder must exist. If either lookup returns null,
        /// nothing changes and no save happens.
        /// </summary>
        public void MoveMethodTemplateToFolder(Guid methodTemplateId, Guid folderId)
        {
            var method = ContextExceptionHandling.CatchKnownExceptions(() => _context.MethodTemplates.FirstOrDefault(m => m.MethodTemplateId == methodTemplateId));
            if (method == null)
            {
                return;
            }

            var folder = ContextExceptionHandling.CatchKnownExceptions(() => _context.Folders.Find(folderId));
            if (folder == null)
            {
                return;
            }

            method.Folder = folder;
            TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// Same pattern for runs: run and folder are found by key, the folder reference is
        /// reassigned, then saved.
        /// </summary>
        public void MoveRunToFolder(Guid runId, Guid folderId)
        {
            var run = ContextExceptionHandling.CatchKnownExceptions(() => _context.Runs.Find(runId));
            if (run == null)
            {
                return;
            }

            var folder = ContextExceptionHandling.CatchKnownExceptions(() => _context.Folders.Find(folderId));
            if (folder == null)
            {
                return;
            }

            run.Folder = folder;
            TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// Evaluation lookup uses a query rather than Find, so an unsaved evaluation tracked in
        /// _context is not found.
        /// </summary>
        public void MoveEvaluationToFolder(Guid evaluationId, Guid folderId)
        {
            var evaluation = ContextExceptionHandling.CatchKnownExceptions(() => _context.Evaluations.FirstOrDefault(e => e.EvaluationId == evaluationId));
            if (evaluation == null)
            {
                return;
            }

            var folder = ContextExceptionHandling.CatchKnownExceptions(() => _context.Folders.Find(folderId));
            if (folder == null)
            {
                return;
            }

            evaluation.Folder = folder;
            TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// The evaluationId parameter is matched against EvaluationTemplateId, so it must hold a
        /// template's id.
        /// </summary>
        public void MoveEvaluationTemplateToFolder(Guid evaluationId, Guid folderId)
        {
            var evaluation = ContextExceptionHandling.CatchKnownExceptions(() => _context.EvaluationTemplates.FirstOrDefault(e => e.EvaluationTemplateId == evaluationId));
            if (evaluation == null)
            {
                return;
            }

            var folder = ContextExceptionHandling.CatchKnownExceptions(() => _context.Folders.Find(folderId));
            if (folder == null)
            {
                return;
            }

            evaluation.Folder = folder;
            TrySaveAndUndoOnFailure();
        }
    }
}
