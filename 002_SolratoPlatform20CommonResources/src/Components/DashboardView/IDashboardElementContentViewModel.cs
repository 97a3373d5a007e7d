/*
 * Dialog view model for content placed on a dashboard grid, with a name, visibility and a row and
 * column position.
 */
using Solrato.Platform20.Common.DialogService;

namespace Solrato.Platform20.Common.Resources.Components.DashboardView
{
    public interface IDashboardElementContentViewModel: IDialogViewModel
    {
        string Name { get; }
        bool IsVisible { get; set; }
        int RowIndex { get; set; }
        int ColumnIndex { get; set; }
    }
}
