/*
 * In-memory folder tree in which each node holds its name, id, parent, children keyed by name
 * ignoring case, and its assay items. The tree is built top-down with AddChildFolder, and then
 * Complete must be called once on the root to fill each node's id index from the bottom up. Until
 * then, lookups by id and GetFolderAndSubFolderGuids find nothing. Path lookups walk the children
 * by name, and GetAssayFolder copies a subtree into API AssayFolder objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Insight.Api.Current.Assay;

namespace Solrato.Insight.Server.AssayManagement
{
    public class FolderStructure
    {
        public string Name { get; set; }
        public Guid FolderId { get; }
        public FolderStructure Parent { get; }
        private Dictionary<string, FolderStructure> ChildFolders { get; set; }
        private List<AssayItem> AssayItems { get; } = new List<AssayItem>();
        /// <summary>
        /// After Complete, this holds this node and every descendant, keyed by FolderId.
        /// </summary>
        private Dictionary<Guid, FolderStructure> FoldersById { get; } = new Dictionary<Guid, FolderStructure>();

        public FolderStructure(string name, Guid folderId, FolderStructure parentFolder)
        {
            Name = name;
            FolderId = folderId;
            Parent = parentFolder;
            ChildFolders = new Dictionary<string, FolderStructure>(StringComparer.OrdinalIgnoreCase);
        }

        public void AddChildFolder(FolderStructure folderStructure)
        {
            ChildFolders.Add(folderStructure.Name, folderStructure);
        }

        public AssayFolder GetAssayFolder()
        {
            return GetAssayFolder(this);
        }

        /// <summary>
        /// Names run from the root down, e.g. for B under A under Root the result is Root, A, B.
        /// </summary>
        public IList<string> GetFullFolderPath()
        {
            var path = new List<string>();
            path.Add(Name);
            FolderStructure folder = Parent;
            while (folder != null)
            {
                path.Insert(0, folder.Name);
                folder = folder.Parent;
            }

            return path;
        }

        /// <summary>
        /// Child folders come out in dictionary enumeration order, and items are copied into a new
        /// list so later AddAssayItem calls do not change the result.
        /// </summary>
        private AssayFolder GetAssayFolder(FolderStructure folderStructure)
        {
            var assayFolder = new AssayFolder
            {
                Name = folderStructure.Name,
                Path = folderStructure.GetFullFolderPath(),
                AssayItems = new List<AssayItem>(),
                AssayFolders = new List<AssayFolder>(),
            };
            assayFolder.AssayItems.AddRange(folderStructure.AssayItems);
                
            foreach (var keyValuePair in folderStructure.ChildFolders)
            {
                assayFolder.AssayFolders.Add(GetAssayFolder(keyValuePair.Value));
            }
            return assayFolder;
        }

        /// <summary>
        /// The first element is consumed without being compared. Each step looks the next name up
        /// in the children, and only the last name is compared with the node reached. Example: from
        /// the root, Root/A/B looks up A, then B in A's children, then compares B with B.
        /// </summary>
        private FolderStructure GetFolderStructure(ArraySegment<string> path)
        {
            switch (path.Count)
            {
                case 0:
                    return null;
                case 1:
                    if (!path.Array[path.Offset].Equals(Name, StringComparison.OrdinalIgnoreCase))
                    {
                        return null;
                    }

                    return this;
                default:
                    FolderStructure child;
                    if (!ChildFolders.TryGetValue(path.Array[path.Offset + 1], out child))
                    {
                        return null;
                    }

                    return child.GetFolderStructure(new ArraySegment<string>(path.Array, path.Offset+1, path.Count-1));
            }
        }

        public FolderStructure GetFolderStructure(string path)
        {
            if (path == null)
            {
                return null;
            }

            // Empty entries are removed, so "/Root//A/" becomes Root, A, and an empty string gives
            // zero segments and therefore null.
            return GetFolderStructure(new ArraySegment<string>(path.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)));
        }

        public FolderStructure GetFolderStructure(IList<string> path)
        {
            if (path == null || path.Count == 0)
            {
                return null;
            }

            return GetFolderStructure(new ArraySegment<string>(path.ToArray()));
        }

        /// <summary>
        /// Returns the live key collection of the id index, which is empty before Complete.
        /// </summary>
        public IEnumerable<Guid> GetFolderAndSubFolderGuids()
        {
            return FoldersById.Keys;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown id or before Complete has run.
        /// </summary>
        public FolderStructure GetFolderStructure(Guid id)
        {
            return FoldersById[id];
        }

        /// <summary>
        /// Children complete first so their indexes can be merged into this one. A second call
        /// throws on duplicate keys because entries are added with Add.
        /// </summary>
        public FolderStructure Complete()
        {
            foreach (var folder in ChildFolders.Values)
            {
                folder.Complete();
            }

            foreach (var folder in ChildFolders.Values.SelectMany(f => f.FoldersById.Values))
            {
                FoldersById.Add(folder.FolderId, folder);
            }

            FoldersById.Add(this.FolderId, this);

            return this;
        }

        public void AddAssayItem(AssayItem assayItem)
        {
            AssayItems.Add(assayItem);
        }
    }
}
