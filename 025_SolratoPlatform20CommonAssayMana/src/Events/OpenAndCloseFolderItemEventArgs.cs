/*
 * Carries the browse item being opened or closed plus an optional version number, where -1 means
 * that no specific evaluation version was given.
 */
using System;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;  

namespace Solrato.Platform20.Common.AssayManagement.Events {
    public class OpenAndCloseFolderItemEventArgs : EventArgs {
        public IBrowseDataItem Item {
            get;
        }

        /// <summary>
        /// Any value other than -1, zero included, counts as a version.
        /// </summary>
        public bool IsOpenEvaluationVersion => VersionNumber != -1;

        public int VersionNumber {
            get;
        }

        public OpenAndCloseFolderItemEventArgs(IBrowseDataItem item)
            : this(item, -1) {
        }

        public OpenAndCloseFolderItemEventArgs(IBrowseDataItem item, int versionNumber) {
            Item = item;
            VersionNumber = versionNumber;
        }
    }
}
