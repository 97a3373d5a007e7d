using System.Collections.Generic;

namespace Solrato.Platform20.Common.Resources.Components.ZipTreeView
{
    /// <summary>
    /// Interface to call to user of <see cref="ZipTreeView"/> TreeView to notify
    /// about tree and selection changes.<br/>
    /// Implementation should always call <see cref="FoldersUpdated"/> right after initial population 
    /// to notify dependent that the tree changed for the first time. 
    /// </summary>
    public interface IDirectorySelectionCallback
    {
        /// <summary>
        /// Notification that the selection of the user changed. 
        /// </summary>
        void FolderSelected(List<string> files);
        
        /// <summary>
        /// Notification that the user changed for some reason the 
        /// tree structure, for example by reloading.
        /// </summary>
        void FoldersUpdated();
    }
}
