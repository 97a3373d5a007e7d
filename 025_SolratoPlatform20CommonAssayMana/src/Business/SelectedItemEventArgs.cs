/*
 * Event data carrying a nullable item id, settable after construction.
 */
using System;

namespace Solrato.Platform20.Common.AssayManagement.Business
{
    public class SelectedItemEventArgs : EventArgs
    {
        public Guid? Id { get; set; }

        public SelectedItemEventArgs(Guid? id)
        {
            Id = id;
        }
    }
}
