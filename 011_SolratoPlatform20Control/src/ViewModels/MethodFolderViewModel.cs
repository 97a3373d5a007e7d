/*
 * Represents a folder node in a tree of method templates. It starts expanded, with an empty list
 * of templates that can be added to, and its Name setter keeps the current name when given blank
 * input and stores other input trimmed.
 */
namespace Solrato.Platform20.Control.ViewModels
{
    using System.ComponentModel.Composition;

    using Solrato.Platform20.Common.AssayManagement.ViewModels;
    using Solrato.Platform20.DAL.Entity.Models;

    [Export(typeof(MethodFolderViewModel))]
    public sealed class MethodFolderViewModel : TreeViewItemViewModel<MethodFolderViewModel>
    {
        public System.Collections.Generic.ICollection<MethodTemplate> FolderMethods { get; }

        internal MethodFolderViewModel()
            : base(null)
        {
            IsExpanded = true;

            this.FolderMethods = new System.Collections.ObjectModel.Collection<MethodTemplate>();
        }

        public static bool IsMethodFile
        {
            get { return false; }
        }

        public new string Name
        {
            get { return base.Name; }

            set
            {
                // Null, empty or whitespace names leave the old name in place. The check compares
                // the untrimmed input, so "  Assays " passes even when the name is already
                // "Assays", and it is stored as "Assays".
                if (base.Name == value || string.IsNullOrWhiteSpace(value))
                {
                    return;
                }

                base.Name = value.Trim();
            }
        }
    }
}
