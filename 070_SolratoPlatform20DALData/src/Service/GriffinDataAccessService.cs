/*
 * Resolves folder paths separated by slashes or backslashes to folder ids and can create the
 * folders a path is missing. Both public lookups load every folder once and split the path. They
 * then step segment by segment from a folder with no parent through each folder's child
 * collection, matching trimmed names case-insensitively. Dispose releases the held context,
 * including one passed to the constructor.
 */
using System.Linq;
using System;
using Solrato.Platform20.DAL.Entity.Models;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Data.Service
{
    public class GriffinDataAccessService : IGriffinDataAccessService, IDisposable
    {
        private DatabaseContext _context;

        public GriffinDataAccessService(string connectionString) :
            this(new DatabaseContext(connectionString))
        { }

        public GriffinDataAccessService(DatabaseContext context)
        {
            _context = context;
        }

        internal static IEnumerable<string> SplitPath(string folderPath)
        {
            if (String.IsNullOrWhiteSpace(folderPath))
                return new string[] { };

            // Backslashes become forward slashes before splitting, so "a\b/c" yields "a", "b",
            // "c"; a leading or doubled separator gives an empty segment, so "/a" yields "" and
            // "a".
            string[] parts = folderPath.Replace('\\', '/').Split(new[] { '/' });
            return parts;
        }

        private List<Folder> LoadFolders()
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                _context.Folders
                .ToList());
        }

        /// <summary>
        /// A top-level match is searched in the loaded list by a null ParentFolder, while a deeper
        /// match follows the parent's NormalChildFolders; a name that is blank after trimming
        /// matches nothing.
        /// </summary>
        private static Folder GetSubFolder(List<Folder> folders, Folder parentFolder, String folderName)
        {
            folderName = folderName.Trim();
            if (string.IsNullOrWhiteSpace(folderName))
                return null;

            if (parentFolder == null)
                return folders.FirstOrDefault(f => f.ParentFolder == null && f.Name.Equals(folderName, StringComparison.CurrentCultureIgnoreCase));
            else
                return parentFolder.NormalChildFolders.FirstOrDefault(f => f.Name.Equals(folderName, StringComparison.CurrentCultureIgnoreCase));
        }

        public Guid GetFolderId(string folderPath)
        {
            Folder currentFolder = null;

            var folders = this.LoadFolders();

            var pathParts = SplitPath(folderPath);
            // The first segment without a match returns Guid.Empty, so a blank segment from "a//b"
            // also ends the lookup with Empty.
            foreach (string folderName in pathParts)
            {
                currentFolder = GetSubFolder(folders, currentFolder, folderName);
                if (currentFolder == null)
                    return Guid.Empty;
            }
            if (currentFolder == null) return Guid.Empty;// no path parts
            return currentFolder.FolderId;
        }

        /// <summary>
        /// Walks existing folders until the first missing segment, then creates that segment and
        /// every one after it under the previous folder. Any blank segment returns Guid.Empty
        /// before any folder is added to the context.
        /// </summary>
        public Guid GetOrCreateFolder(string folderPath)
        {
            bool doCreation = false;

            Folder currentFolder = null;
            Folder nextFolder = null;

            var candidates = this.LoadFolders();

            var pathParts = SplitPath(folderPath);
            if (pathParts.Any(p => string.IsNullOrWhiteSpace(p)))
                return Guid.Empty;
            foreach (string ofolderName in pathParts)
            {
                string folderName = ofolderName.Trim();
                if (string.IsNullOrWhiteSpace(folderName))
                    return Guid.Empty;

                // Once a segment is missing, doCreation stays true and each later segment is
                // created without a lookup; with only "a" existing, "a/b/c" matches a, then
                // creates b under a and c under b.
                if (!doCreation)
                {
                    nextFolder = GetSubFolder(candidates, currentFolder, folderName);
                    if (nextFolder != null)
                    {
                        currentFolder = nextFolder;
                        continue;
                    }
                    doCreation = true;
                }

                // existing subfolder not found -> create new one
                var newFolder = new Folder()
                {
                    FolderId = SequentialGuidGenerator.NewSequentialGuid(),
                    Name = folderName,
                };
                // A new top-level folder is added to the context directly. A child is linked from
                // both sides and reaches the context through its parent, which is tracked from
                // LoadFolders or from an earlier step of this loop.
                if (currentFolder == null)
                {
                    this._context.Folders.Add(newFolder);
                }
                else
                {
                    newFolder.NormalParentFolder = currentFolder;
                    currentFolder.NormalChildFolders.Add(newFolder);
                }
                nextFolder = newFolder;
                currentFolder = newFolder;
            }

            // SaveChanges runs only when something was created, so a path that fully exists is
            // only read.
            if (doCreation)
                _context.SaveChanges();

            // nextFolder holds the last matched or created folder.
            if (nextFolder == null) return Guid.Empty;// didn't have any parts of path
            return nextFolder.FolderId;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            if (_context == null)
                return;

            _context.Dispose();
            _context = null;
        }
    }
}
