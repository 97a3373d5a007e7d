/*
 * Describes one menu entry with a header, state flags and an optional command; SubmenuItems holds
 * entries of the same type, so menus can nest.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace Solrato.Platform20.Common.Resources.Components.MenuItemViewModel
{
    public interface IMenuItemViewModel
    {
        string Header { get; }
        bool IsEnabled { get; }
        bool IsCheckable { get; }
        bool IsChecked { get; }
        bool IsDimmed { get; }
        ICommand? Command { get; }
        bool HasSubmenu { get; }
        List<IMenuItemViewModel> SubmenuItems { get; }
    }
}
