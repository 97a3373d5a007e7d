/*
 * Answers yes-or-no questions about folders and item names with LINQ queries against the database
 * context. Each query runs inside ContextExceptionHandling.CatchKnownExceptions. The context is
 * fetched from the shared ContextManager whenever it is needed rather than held by the reader.
 */
namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers
{
    using System;
    using System.Linq;

    using Solrato.Platform20.DAL.Entity.Models;

    public class UsageReader
    {
        private readonly ContextManager _contextManager;

        /// <summary>
        /// Read again on every access, so each query uses whatever context the manager holds at
        /// that moment.
        /// </summary>
        private DatabaseContext Context => _contextManager.Context;

        internal UsageReader(ContextManager contextManager)
        {
            _contextManager = contextManager;
        }

        /// <summary>
        /// A folder counts as used when it has any child folder, method template, run, evaluation
        /// template or evaluation. An ID that matches no folder also gives false, because
        /// FirstOrDefault then returns null.
        /// </summary>
        public bool CheckIfFolderUsed(Folder item)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                Context.Folders.FirstOrDefault(x => x.FolderId == item.FolderId && 
                                            (x.NormalChildFolders.Any() || 
                                            x.MethodTemplates.Any() || 
                                            x.Runs.Any() || 
                                            x.EvaluationTemplates.Any() ||
                                             x.Evaluations.Any()))) !=
                                             null;
        }

        /// <summary>
        /// The published form checks only child folders and published procedures.
        /// </summary>
        public bool CheckIfPublishedFolderUsed(PublishedFolder item)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                Context.PublishedFolders.FirstOrDefault(x => x.FolderId == item.FolderId &&
                                                             (x.NormalChildFolders.Any() ||
                                                             x.PublishedProcedures.Any()))) !=
                                                             null;
        }

        /// <summary>
        /// This and the three checks below look for an item whose Name equals the given one inside
        /// the given folder only, so the same name in another folder does not count.
        /// </summary>
        public bool CheckIfEvaluationNameExists(string name, Guid folderId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                   Context.Evaluations.Any(x => x.Name == name && x.Folder.FolderId == folderId));
        }

        public bool CheckIfRunNameExists(string name, Guid folderId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                  Context.Runs.Any(x => x.Name == name && x.Folder.FolderId == folderId));
        }

        public bool CheckIfControlMethodExists(string name, Guid folderId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                Context.MethodTemplates.Any(x => x.Name == name && x.Folder.FolderId == folderId));
        }

        public bool CheckIfEvalMethodExists(string name, Guid folderId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                  Context.EvaluationTemplates.Any(x => x.Name == name && x.Folder.FolderId == folderId));
        }
    }
}
