/*
 * Lists folders and published folders as IFolder lists, and checks whether a folder exists by key.
 * Every database read is wrapped in ContextExceptionHandling.CatchKnownExceptions, and Context is
 * read from the ContextManager on each access.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Interfaces;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers
{
    public class FolderReader
    {
        private readonly ContextManager _contextManager;

        private DatabaseContext Context
        {
            get { return _contextManager.Context; }
        }

        internal FolderReader(ContextManager contextManager)
        {
            _contextManager = contextManager;
        }

        /// <summary>
        /// Leaves _contextManager null, so any member that reads Context throws
        /// NullReferenceException unless it is overridden.
        /// </summary>
        public FolderReader()
        {
        }

        public virtual List<IFolder> AllFolders()
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => new List<IFolder>(Context.Folders));
        }

        public virtual List<IFolder> AllPublishedFolders()
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => new List<IFolder>(Context.PublishedFolders));
        }

        public bool FolderExists(Guid folderId)
        {
            // Find looks up the primary key, checking entities the context already tracks before
            // the database, and returns null when nothing matches.
            return GetFolder(folderId) != null;
        }


        private Folder GetFolder(Guid folderId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => Context.Folders.Find(folderId));
        }
    }
}
