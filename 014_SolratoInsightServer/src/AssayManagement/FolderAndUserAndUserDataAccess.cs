/*
 * Resolves folder paths made of slash- or backslash-separated names against the Folders table,
 * creates any missing tail of a path, builds an in-memory FolderStructure tree, and looks users up
 * by id, full name or identity name. Each folder operation loads the whole Folders set first and
 * then walks the path one segment at a time through GetSubFolder, which matches names
 * case-insensitively under the current culture. Loads and user queries run inside
 * ContextExceptionHandling.CatchKnownExceptions. The database context is disposed here only when
 * this instance created it from a connection string.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Solrato.Platform20.DAL.Data;
using Solrato.Platform20.DAL.Entity.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Insight.Server.AssayManagement
{
    public class FolderAndUserAndUserDataAccess : IFolderAndUserDataAccess
    {
        /// <summary>
        /// Set to null by Dispose, so any call made after disposal fails on a null context.
        /// </summary>
        private DatabaseContext context;
        private bool contextOwner;

        public FolderAndUserAndUserDataAccess(string connectionString) : this(new DatabaseContext(connectionString))
        {
            // The chained constructor runs first and sets contextOwner to false, so this body must
            // run after it to mark the context as owned and let Dispose release it.
            contextOwner = true;
        }

        public FolderAndUserAndUserDataAccess(DatabaseContext context)
        {
            this.context = context;
            contextOwner = false;
        }

        /// <summary>
        /// Backslashes become slashes and empty entries are kept, so "Root//A" gives "Root", "",
        /// "A" and a leading slash gives an empty first segment; null or whitespace input gives no
        /// segments at all.
        /// </summary>
        internal static IEnumerable<string> SplitPath(string folderPath)
        {
            if (string.IsNullOrWhiteSpace(folderPath))
            {
                return Enumerable.Empty<string>();
            }

            return folderPath.Replace('\\', '/').Split('/');
        }

        private List<SolratoUser> LoadUsers()
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                var users = context.SolratoUsers.ToList();
                return users;
            });
        }

        private List<Folder> LoadFolders()
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                var folders = context.Folders.ToList();
                return folders;
            });
        }

        /// <summary>
        /// A blank name yields null, which makes the caller's walk fail. With no parent, only
        /// top-level folders (ParentFolder null) are searched; otherwise only the parent's
        /// NormalChildFolders are searched.
        /// </summary>
        private static Folder GetSubFolder(List<Folder> folders, Folder parentFolder, string folderName)
        {
            folderName = folderName.Trim();
            if (string.IsNullOrWhiteSpace(folderName))
            {
                return null;
            }

            if (parentFolder == null)
            {
                return folders.FirstOrDefault(f => f.ParentFolder == null && f.Name.Equals(folderName, StringComparison.CurrentCultureIgnoreCase));
            }

            return parentFolder.NormalChildFolders.FirstOrDefault(f => f.Name.Equals(folderName, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Guid.Empty stands for both "not found" and an empty path, because GetFolder returns null
        /// in both cases.
        /// </summary>
        public Guid GetFolderId(string folderPath)
        {
            var folder = GetFolder(folderPath);
            return folder != null ? folder.FolderId : Guid.Empty;
        }

        /// <summary>
        /// The first segment is matched among top-level folders and each later one among the
        /// children of the previous match; an empty path leaves folder null.
        /// </summary>
        private Folder GetFolder(string folderPath)
        {
            Folder folder = null;
            var folders = LoadFolders();
            foreach (var pathElement in SplitPath(folderPath))
            {
                folder = GetSubFolder(folders, folder, pathElement);
                if (folder == null)
                {
                    return null;
                }
            }

            return folder;
        }

        /// <summary>
        /// Existing segments are followed until the first missing one; from then on every remaining
        /// segment is created as a new folder without further lookups. Example: with Root and
        /// Root/A stored, "Root/A/B/C" finds Root and A, creates B under A and C under B, saves
        /// once and returns the id of C.
        /// </summary>
        public Guid GetOrCreateFolder(string folderPath)
        {
            var hadChanges = false;
            Folder currentFolder = null;
            Folder parentFolder = null;
            var folders = LoadFolders();
            // A blank segment returns Guid.Empty before any folder is added to the context.
            if (SplitPath(folderPath).Any(string.IsNullOrWhiteSpace))
            {
                return Guid.Empty;
            }

            foreach (var pathElement in SplitPath(folderPath))
            {
                var folderName = pathElement.Trim();
                if (string.IsNullOrWhiteSpace(folderName))
                {
                    return Guid.Empty;
                }

                // Once a folder has been created, its descendants cannot exist yet, so lookups
                // stop.
                if (!hadChanges)
                {
                    parentFolder = GetSubFolder(folders, currentFolder, folderName);
                    if (parentFolder != null)
                    {
                        currentFolder = parentFolder;
                        continue;
                    }

                    hadChanges = true;
                }
                
                var newFolder = new Folder
                {
                    FolderId = SequentialGuidGenerator.NewSequentialGuid(),
                    Name = folderName,
                };

                // A missing first segment becomes a new top-level folder added straight to the
                // context; deeper ones are attached through the parent's navigation properties.
                if (currentFolder == null)
                {
                    context.Folders.Add(newFolder);
                }
                else
                {
                    newFolder.NormalParentFolder = currentFolder;
                    currentFolder.NormalChildFolders.Add(newFolder);
                }

                parentFolder = newFolder;
                currentFolder = newFolder;
            }

            // A path that already exists in full causes no database write.
            if (hadChanges)
            {
                context.SaveChanges();
            }

            // Each loop pass either returns or leaves parentFolder set, so it is null here only
            // when the path had no segments.
            if (parentFolder == null)
            {
                return Guid.Empty;
            }

            return parentFolder.FolderId;
        }

        /// <summary>
        /// Single throws unless exactly one folder has no parent. Complete must run before the
        /// id-based lookups on the returned tree work.
        /// </summary>
        public FolderStructure GetFolderTree()
        {
            var folders = LoadFolders();
            var rootFolder = folders.Single(f => f.ParentFolder == null);
            var folderStructure = FromFolder(rootFolder, null);
            folderStructure.Complete();
            return folderStructure;
        }

        /// <summary>
        /// Children are added in name order. AddChildFolder keys them by name ignoring case, so two
        /// siblings whose names differ only in case throw.
        /// </summary>
        private FolderStructure FromFolder(IFolder folder, FolderStructure parentFolder)
        {
            var folderStructure = new FolderStructure(folder.Name, folder.FolderId, parentFolder);
            foreach (var childFolder in folder.ChildFolders.OrderBy(x => x.Name))
            {
                folderStructure.AddChildFolder(FromFolder(childFolder, folderStructure));
            }
            return folderStructure;
        }

        /// <summary>
        /// An unknown id yields an empty string, as does a user whose FullName is null.
        /// </summary>
        public string GetUserName(Guid userId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => context.SolratoUsers.FirstOrDefault(u => u.UserId == userId)?.FullName ?? "");
        }

        /// <summary>
        /// The input is split at the first backslash only, so "DOMAIN\name" gives "name" and
        /// "A\B\C" gives "B\C"; input without a backslash is returned as is.
        /// </summary>
        private static string GetIdentityWithoutDomain(string fullIdentity)
        {
            var split = fullIdentity.Split(new[] { '\\' }, 2);
            if (split.Length != 2)
            {
                return fullIdentity;
            }

            return split[1];
        }

        public Guid GetUserId(string userNameOrIdentity)
        {
            var user = GetUser(userNameOrIdentity);
            return user != null ? user.UserId : Guid.Empty;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A null context means disposal already happened, so repeated calls do nothing. A context
        /// passed in from outside is left open for its creator.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            if (context == null)
            {
                return;
            }

            if (contextOwner)
            {
                context.Dispose();
            }

            context = null;
        }

        /// <summary>
        /// Input containing a backslash is matched exactly against IdentityName. Otherwise the full
        /// name is tried first and the identity name second, so a user whose full name equals
        /// another user's identity name wins.
        /// </summary>
        public SolratoUser GetUser(string userNameOrIdentity)
        {
            if (string.IsNullOrEmpty(userNameOrIdentity))
            {
                return null;
            }

            if (userNameOrIdentity.IndexOf('\\') != -1)
            {
                return ContextExceptionHandling.CatchKnownExceptions(() => context.SolratoUsers.FirstOrDefault(u => u.IdentityName == userNameOrIdentity));
            }

            var user = ContextExceptionHandling.CatchKnownExceptions(() => context.SolratoUsers.FirstOrDefault(u => u.FullName == userNameOrIdentity));
            if (user != null)
            {
                return user;
            }

            var identityName = GetIdentityWithoutDomain(userNameOrIdentity);
            return ContextExceptionHandling.CatchKnownExceptions(() => context.SolratoUsers.FirstOrDefault(u => u.IdentityName == identityName));
        }
    }
}
