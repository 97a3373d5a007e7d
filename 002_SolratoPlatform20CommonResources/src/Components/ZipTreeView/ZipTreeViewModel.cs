/*
 * Builds a folder tree from the entries of a zip archive. The archive is read once in the
 * constructor. A DefaultMethodHandler, built from its entries, the available features, a file
 * filter and a provider, decides which file entries are offered. The tree is made from those
 * entries by splitting each entry's path on slashes. Selecting a folder passes a copy of its files
 * to the selection callback, and Update rebuilds the tree when the handler reports changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.Resources.Components.ZipTreeView
{
    public class ZipTreeViewModel : PropertyChangedNotifier
    {
        private readonly bool _allRootsExpanded;
        private readonly IDirectorySelectionCallback _selectionCallback;
        private readonly DefaultMethodHandler _defaultMethodHandler;
        private DirectoryNode _selectedFolder;

        public ObservableCollection<DirectoryNode> FolderRoots
        {
            get;
            private set;
        }

        public List<LicenseMappingItem> LicenseFileContent
        {
            get;
            private set;
        }
 
        public DirectoryNode SelectedFolder
        {
            get
            {
                return _selectedFolder;
            }

            set
            {
                if (_selectedFolder == value)
                {
                    return;
                }

                _selectedFolder = value;

                // A null selection raises the notification without calling the callback.
                if (_selectedFolder != null)
                {
                    // ToList hands the callback a snapshot, so later changes to the node's Files
                    // do not reach it.
                    _selectionCallback.FolderSelected(_selectedFolder.Files.ToList());
                }

                RaisePropertyChanged(() => SelectedFolder);
            }
        }

        /// <summary>
        /// Calls the full constructor with DefaultMethodSelectedInstrumentTypeAllProvider.Instance
        /// as the provider.
        /// </summary>
        public ZipTreeViewModel(Stream zipContentStream, Predicate<string> fileFilter, bool allRootsExpanded, IDirectorySelectionCallback selectionCallback, IEnumerable<Feature> availableFeatures) : this(zipContentStream, fileFilter, allRootsExpanded, selectionCallback, availableFeatures, DefaultMethodSelectedInstrumentTypeAllProvider.Instance)
        {
        }

        public ZipTreeViewModel(Stream zipContentStream, Predicate<string> fileFilter, bool allRootsExpanded, IDirectorySelectionCallback selectionCallback, IEnumerable<Feature> availableFeatures, IDefaultMethodSelectedInstrumentTypeProvider selectedInstrumentTypeProvider)
        {
            _allRootsExpanded = allRootsExpanded;
            _selectionCallback = selectionCallback;

            // ZipArchive opened without leaveOpen disposes the given stream along with itself. The
            // caller's stream is therefore closed by the end of construction, and the entries
            // cannot be opened after this block.
            using (var archive = new ZipArchive(zipContentStream, ZipArchiveMode.Read))
            {
                _defaultMethodHandler = new DefaultMethodHandler(archive.Entries, availableFeatures, fileFilter, selectedInstrumentTypeProvider);
            }

            // Read once here; Update rebuilds the folders but does not refresh this list.
            LicenseFileContent = _defaultMethodHandler.LicenseFileContent;

            CreateFoldersWithRoot();
        }

        public void Update()
        {
            if (!_defaultMethodHandler.HasChanges)
            {
                return;
            }

            CreateFoldersWithRoot();

            // FolderRoots has been replaced by a new collection, and this callback is what tells
            // the owner to pick up the new tree.
            _selectionCallback.FoldersUpdated();
        }

        private void CreateFoldersWithRoot()
        {
            // A fresh temporary root is used on every build. Only its subfolders become
            // FolderRoots, so entries placed on the root itself appear in none of the listed
            // folders.
            var rootNode = new DirectoryNode("tempRoot", _allRootsExpanded);

            foreach (FileEntry fileEntry in _defaultMethodHandler.AvailableDefaultMethods)
            {
                var entryFolderNode = FolderForEntry(fileEntry, rootNode);
                entryFolderNode.Files.Add(fileEntry.File);
            }

            FolderRoots = new ObservableCollection<DirectoryNode>(rootNode.Subfolders);
        }

        private DirectoryNode FolderForEntry(FileEntry entry, DirectoryNode root)
        {
            // An entry is placed directly in the root when its full name equals the root
            // name, a slash and its file name, or when it lies at the top level of the archive.
            if (entry.FullName.Equals(root.Name + "/" + entry.Name) || entry.FullName.Equals(entry.Name))
            {
                return root;
            }

            // Drops the file name and the slash before it: FullName "a/b/c.xml" with Name "c.xml"
            // gives "a/b", which splits into "a" and "b" for the folder lookup.
            var strippedPath = entry.FullName.Substring(0, entry.FullName.Length - entry.Name.Length - 1);

            return root.FindOrCreateFolder(strippedPath.Split('/'), _allRootsExpanded);
        }
    }
}
