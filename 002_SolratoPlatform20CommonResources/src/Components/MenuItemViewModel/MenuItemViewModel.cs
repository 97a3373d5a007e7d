/*
 * Describes one menu entry for binding, including its command and any nested entries that turn it
 * into a submenu; a new instance is enabled and has no children, so HasSubmenu starts false. Its
 * properties are plain auto-properties, so changing them after binding raises no change
 * notification despite the PropertyChangedNotifier base.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.Resources.Components.MenuItemViewModel
{
    public class MenuItemViewModel : PropertyChangedNotifier, IMenuItemViewModel
    {
        public string Header { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsCheckable { get; set; }
        public bool IsChecked { get; set; }
        public bool IsDimmed { get; set; }
        public ICommand Command { get; set; }
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public List<IMenuItemViewModel> SubmenuItems { get; protected set; }

        public MenuItemViewModel()
        {
            SubmenuItems = new List<IMenuItemViewModel>();
            IsEnabled = true;
        }

        public bool HasSubmenu => SubmenuItems.Count > 0;
    }
}
