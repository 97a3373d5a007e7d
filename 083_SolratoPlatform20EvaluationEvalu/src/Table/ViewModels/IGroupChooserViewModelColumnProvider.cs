/*
 * Supplies table columns to a group chooser, rebuilds the column model on request, offers a
 * default-sorting command, and checks caption existence and column deletability.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels
{
    public interface IGroupChooserViewModelColumnProvider
    {
        ObservableCollection<IDynamicColumnViewModel> Columns { get; }

        void UpdateColumnModel();

        ICommand ApplyDefaultSortingCommand { get; }

        bool DoColumnCaptionExist(string caption);

        bool CanDeleteColumn(IDynamicColumnViewModel columnViewModel);
    }
}
