/*
 * A folder node for a tree view of archive paths, with child folders kept sorted by raw name and a
 * list of file names. FindOrCreateFolder walks a path one segment at a time from this node. It
 * reuses a child whose raw name matches exactly and creates any missing one, so the same path
 * always resolves to the same node. Display text comes from FormatName, while lookups use the raw
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Resources.Components.ZipTreeView
{
    public class DirectoryNode
    {
        public bool IsExpanded { get; set; }

        public bool IsSelected { get; set; }

        public string DisplayName { get; }

        internal string Name { get; }

        public string InternalName => Name;

        public IReadOnlyList<DirectoryNode> Subfolders { get; private set; }

        public List<string> Files { get; }

        public DirectoryNode(string name, bool expanded)
        {
            DisplayName = FormatName(name);
            Name = name;
            IsExpanded = expanded;
            Subfolders = new List<DirectoryNode>();
            Files = new List<string>();
        }

        /// <summary>
        /// Drops everything up to and including the first "#&amp;", then turns each "&amp;#47;"
        /// into "/". For example, "01#&amp;A&amp;#47;B" becomes "A/B".
        /// </summary>
        public static string FormatName(string name)
        {
            if (name.Contains("#&"))
            {
                var poundLoc = name.IndexOf("#&", StringComparison.Ordinal);
                name = name.Substring(poundLoc + "#&".Length);
            }

            name = name.Replace("&#47;", "/");
            return name;
        }

        internal DirectoryNode FindOrCreateFolder(IEnumerable<string> subFolderPath, bool allRootsExpanded)
        {
            return subFolderPath.Aggregate<string, DirectoryNode>(this, (current, subFolder) => current.FindOrCreateSubFolder(subFolder, allRootsExpanded));
        }

        private DirectoryNode FindOrCreateSubFolder(string subFolderName, bool allRootsExpanded)
        {
            var folder = Subfolders.FirstOrDefault(f => f.Name.Equals(subFolderName));
            if (folder != null)
            {
                return folder;
            }

            var newFolder = new DirectoryNode(subFolderName, allRootsExpanded);

            AddSubfolder(newFolder);
            return newFolder;
        }

        /// <summary>
        /// Builds a new sorted read-only list and assigns it to Subfolders rather than changing the
        /// old one, so earlier references to the list do not see the addition.
        /// </summary>
        private void AddSubfolder(DirectoryNode newNode)
        {
            var newFolderList = Subfolders.Concat(new List<DirectoryNode> { newNode });
            Subfolders = newFolderList.OrderBy(n => n.Name).ToList().AsReadOnly();
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
