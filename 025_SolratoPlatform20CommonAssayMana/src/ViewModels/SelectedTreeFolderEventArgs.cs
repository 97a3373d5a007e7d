/*
 * Carries the tree node that became selected; it is set once in the constructor and read-only
 * afterwards.
 */
using System;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    public class SelectedTreeFolderEventArgs<TViewModel> : EventArgs
    {
        public TreeViewItemViewModel<TViewModel> SelectedTreeFolder { get; private set; }

        public SelectedTreeFolderEventArgs(TreeViewItemViewModel<TViewModel> selectedItem)
        {
            SelectedTreeFolder = selectedItem;
        }
    }
}
