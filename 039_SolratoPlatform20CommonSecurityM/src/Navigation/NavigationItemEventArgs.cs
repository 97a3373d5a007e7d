/*
 * Payload for the Navigator's OpenFolderItem event; ItemVersion stays 0 when Open is called
 * without a version.
 */
using System;

namespace Solrato.Platform20.Common.SecurityManagement.Navigation
{
    public class NavigationItemEventArgs : EventArgs
    {
        public NavigationTarget ItemType
        {
            get;
            set;
        }

        public Guid ItemId
        {
            get;
            set;
        }

        public int ItemVersion
        {
            get;
            set;
        }
    }
}
