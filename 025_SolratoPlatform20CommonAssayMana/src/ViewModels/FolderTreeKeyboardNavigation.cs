/*
 * Implements type-to-find in the folder tree. Typed characters build a search term, which resets
 * after a 500 ms pause or when a non-letter key is released. Search then selects the next folder
 * after the current selection whose name starts with that term, ignoring case. The walk is
 * depth-first through expanded folders only, and it wraps around to the top if nothing matches
 * below the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    internal class FolderTreeKeyboardNavigation
    {
        internal FolderViewModel LastFoundFolder { get; private set; }

        internal string LastSearchTerm { get; private set; }

        private string _searchTerm = string.Empty;

        private DateTime _lastSearchTime = DateTime.Now;

        private bool _isSearchStartFound;

        private FolderViewModel _searchStartFolder;

        internal void KeyUpHandler(Key key)
        {
            // Releasing any key whose enum value lies below Key.A clears the term.
            if (key < Key.A)
                _searchTerm = string.Empty;
        }

        internal void TextInputHandler(string text, FolderTreeViewModel folderTreeViewModel)
        {
            // Characters typed within 500 ms join one term: "d" then "o" gives "do", while a 600
            // ms pause before "x" starts over with "x".
            if ((DateTime.Now - _lastSearchTime).TotalMilliseconds > 500)
                _searchTerm = string.Empty;

            _lastSearchTime = DateTime.Now;

            _searchTerm = _searchTerm + text;
        }

        internal void Search(FolderTreeViewModel folderTreeViewModel)
        {
            if (string.IsNullOrEmpty(_searchTerm))
                return;

            InitSearch();

            // The first pass matches only after the selected folder has been passed. On failure,
            // the second pass matches from the top and stops when it reaches that start folder
            // again. With no selection, the first pass finds nothing and the second scans the
            // whole tree.
            if (!SearchFolderTree(folderTreeViewModel.Folders, _searchTerm.ToLower()))
            {
                ContinueSearchFromTop();

                SearchFolderTree(folderTreeViewModel.Folders, _searchTerm.ToLower());
            }
        }

        private void InitSearch()
        {
            this._isSearchStartFound = false;
            this._searchStartFolder = null;
            this.LastFoundFolder = null;
            this.LastSearchTerm = string.Empty;
        }

        private void ContinueSearchFromTop()
        {
            this._isSearchStartFound = true;
        }

        private bool SearchFolderTree(IEnumerable<FolderViewModel> folders, string searchterm)
        {
            foreach (var folder in folders as IList<FolderViewModel> ?? folders.ToList())
            {
                // Reaching the start folder during the wrap-around pass means the whole tree has
                // been checked.
                if (this._isSearchStartFound && folder == this._searchStartFolder)
                    return false;

                if (folder.IsSelected)
                {
                    this._isSearchStartFound = true;
                    this._searchStartFolder = folder;
                }

                // The currently selected folder is skipped, so repeating the same term moves to
                // the next match instead of staying put.
                if (this._isSearchStartFound && !string.IsNullOrEmpty(folder.Name) && folder.Name.ToLower().StartsWith(searchterm)
                                             && !folder.IsSelected)
                {
                    folder.IsSelected = true;
                    this.LastFoundFolder = folder;
                    this.LastSearchTerm = this._searchTerm;
                    return true;
                }

                // Children of collapsed folders are not searched.
                if (folder.IsExpanded && SearchFolderTree(folder.Children.Cast<FolderViewModel>(), searchterm))
                    return true;
            }
            return false;
        }
    }
}
