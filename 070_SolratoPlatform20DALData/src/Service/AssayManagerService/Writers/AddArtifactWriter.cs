/*
 * Stages new Folder and PublishedFolder entities in the shared context. Nothing reaches the
 * database until a save is made through the service or ContextManager.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Writers
{
    public class AddArtifactWriter
    {
        private readonly ContextManager _contextManager;

        /// <summary>
        /// Read on each call, so after a renewal additions go into the new context.
        /// </summary>
        private DatabaseContext Context => _contextManager.Context;

        internal AddArtifactWriter(ContextManager contextManager)
        {
            _contextManager = contextManager;
        }

        public void Add(Folder item)
        {
            ContextExceptionHandling.CatchKnownExceptions(() => Context.Folders.Add(item));
        }

        public void Add(PublishedFolder item)
        {
            ContextExceptionHandling.CatchKnownExceptions(() => Context.PublishedFolders.Add(item));
        }
    }
}
