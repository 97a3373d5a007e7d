using Solrato.Platform20.DAL.Entity.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Linq;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Writers
{
    /// <summary>
    /// The writer to move Artifact in a database.
    /// </summary>
    public class MoveArtifactWriter
    {
        /// <summary>
        /// Every move returns silently when the item or target is missing or a lookup fails;
        /// nothing reports why.
        /// </summary>
        private readonly ContextManager _contextManager;
        private DatabaseContext Context => _contextManager.Context;

        internal MoveArtifactWriter(ContextManager contextManager)
        {
            _contextManager = contextManager;
        }

        /// <summary>
        /// Move the <see cref="MethodTemplate"/>.
        /// </summary>
        /// <param name="methodTemplateId">Id of the <see cref="MethodTemplate"/> that should be moved.</param>
        /// <param name="folderId">Id of the <see cref="Folder"/> the <see cref="MethodTemplate"/> should be moved to.</param>
        public void MoveMethodTemplateToFolder(Guid methodTemplateId, Guid folderId)
        {
            // CatchKnownExceptions returns null on a known failure, which the null check treats
            // the same as not found.
            var methodTemplate = ContextExceptionHandling.CatchKnownExceptions(() => Context.MethodTemplates.FirstOrDefault(m => m.MethodTemplateId == methodTemplateId));
            if (methodTemplate == null)
            {
                return;
            }

            var folder = ContextExceptionHandling.CatchKnownExceptions(() => Context.Folders.Find(folderId));
            if (folder == null)
            {
                return;
            }

            methodTemplate.Folder = folder;

            _contextManager.TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// Move the <see cref="Run"/>.
        /// </summary>
        /// <param name="runId">Id of the <see cref="Run"/> that should be moved.</param>
        /// <param name="folderId">Id of the <see cref="Folder"/> the <see cref="Run"/> should be moved to.</param>
        public void MoveRunToFolder(Guid runId, Guid folderId)
        {
            var run = ContextExceptionHandling.CatchKnownExceptions(() => Context.Runs.Find(runId));
            if (run == null)
            {
                return;
            }

            var folder = ContextExceptionHandling.CatchKnownExceptions(() => Context.Folders.Find(folderId));
            if (folder == null)
            {
                return;
            }

            run.Folder = folder;

            _contextManager.TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// Move the <see cref="Evaluation"/>.
        /// </summary>
        /// <param name="evaluationId"> The Id of the <see cref="Evaluation"/> to be moved.</param>
        /// <param name="folderId">Id of the <see cref="Folder"/> the <see cref="Evaluation"/> should be moved to.</param>
        public void MoveEvaluationToFolder(Guid evaluationId, Guid folderId)
        {
            var evaluation = ContextExceptionHandling.CatchKnownExceptions(() => Context.Evaluations.FirstOrDefault(e => e.EvaluationId == evaluationId));
            if (evaluation == null)
            {
                return;
            }

            var folder = ContextExceptionHandling.CatchKnownExceptions(() => Context.Folders.Find(folderId));
            if (folder == null)
            {
                return;
            }

            evaluation.Folder = folder;

            _contextManager.TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// Move the <see cref="EvaluationTemplate"/>.
        /// </summary>
        /// <param name="evaluationTemplateId">Id of the <see cref="EvaluationTemplate"/> that should be moved.</param>
        /// <param name="folderId">The Id of the <see cref="Folder"/> the <see cref="EvaluationTemplate"/> should be moved to.</param>
        public void MoveEvaluationTemplateToFolder(Guid evaluationTemplateId, Guid folderId)
        {
            var evaluationTemplate = ContextExceptionHandling.CatchKnownExceptions(() => Context.EvaluationTemplates.FirstOrDefault(e => e.EvaluationTemplateId == evaluationTemplateId));
            if (evaluationTemplate == null)
            {
                return;
            }

            var folder = ContextExceptionHandling.CatchKnownExceptions(() => Context.Folders.Find(folderId));
            if (folder == null)
            {
                return;
            }

            evaluationTemplate.Folder = folder;

            _contextManager.TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// Move the published procedure into a folder.
        /// </summary>
        /// <param name="publishedProcedureId">Id of the published procedure that should be moved.</param>
        /// <param name="folderId">Id of the <see cref="Folder"/> the published procedure should be moved to.</param>
        public void MovePublishedProcedureToFolder(Guid publishedProcedureId, Guid folderId)
        {
            var publishedProcedure = ContextExceptionHandling.CatchKnownExceptions(() => Context.PublishedProcedures.FirstOrDefault(e => e.PublishedProcedureId == publishedProcedureId));
            if (publishedProcedure == null)
            {
                return;
            }

            // Published procedures can only move into published folders, not ordinary folders.
            var folder = ContextExceptionHandling.CatchKnownExceptions(() => Context.PublishedFolders.Find(folderId));
            if (folder == null)
            {
                return;
            }

            publishedProcedure.Folder = folder;

            _contextManager.TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// Move the folder to the other folder in the database.
        /// </summary>
        /// <param name="folderId">Id of the folder that should be moved.</param>
        /// <param name="toFolderId">Id of the destination folder.</param>
        public void MoveFolderToFolder(Guid folderId, Guid toFolderId)
        {
            var folder = ContextExceptionHandling.CatchKnownExceptions(() => Context.Folders.Find(folderId));
            var toFolder = ContextExceptionHandling.CatchKnownExceptions(() => Context.Folders.Find(toFolderId));
            // Both folders are looked up before the check so either missing one aborts the move
            // without changes.
            if (folder == null || toFolder == null)
            {
                return;
            }

            // Moving a folder into itself or its own descendant is refused.
            for (IFolder ancestor = toFolder; ancestor != null; ancestor = ancestor.ParentFolder)
            {
                if (ancestor == folder)
                {
                    return;
                }
            }

            // The old parent is kept so the folder can be unlinked from its children list after
            // the parent pointer changes.
            var oldFolder = folder.ParentFolder;
            folder.ParentFolder = toFolder;
            oldFolder?.RemoveChildFolder(folder);
            toFolder.AddChildFolder(folder);

            _contextManager.TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// Move the folder to the other folder in the database.
        /// </summary>
        /// <param name="folderId">Id of the folder that should be moved.</param>
        /// <param name="toFolderId">Id of the destination folder.</param>
        public void MovePublishedFolderToPublishedFolder(Guid folderId, Guid toFolderId)
        {
            var folder = ContextExceptionHandling.CatchKnownExceptions(() => Context.PublishedFolders.Find(folderId));
            var toFolder = ContextExceptionHandling.CatchKnownExceptions(() => Context.PublishedFolders.Find(toFolderId));
            if (folder == null || toFolder == null)
            {
                return;
            }

            // As in MoveFolderToFolder, a move into itself or a descendant is refused.
            for (IFolder ancestor = toFolder; ancestor != null; ancestor = ancestor.ParentFolder)
            {
                if (ancestor == folder)
                {
                    return;
                }
            }

            // Same ordering as MoveFolderToFolder: set the parent, unlink from the old parent,
            // link into the new one.
            var oldFolder = folder.ParentFolder;
            folder.ParentFolder = toFolder;
            oldFolder?.RemoveChildFolder(folder);
            toFolder.AddChildFolder(folder);

            _contextManager.TrySaveAndUndoOnFailure();
        }
    }
}
