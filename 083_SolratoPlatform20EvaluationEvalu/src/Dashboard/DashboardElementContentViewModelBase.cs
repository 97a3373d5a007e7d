/*
 * Exposes a dashboard panel's visibility and grid position to the UI as a dialog view model. Each
 * value is stored directly in a shared GUI state model rather than in fields of its own. The
 * window title is built as the item name, a dash, then the panel name, and it can be rebuilt when
 * the item is renamed.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard
{
    using System.Linq.Expressions;
    using Solrato.Platform20.Common.Help;
    using Solrato.Platform20.Common.ViewModels;
    using Solrato.Platform20.Common.Resources.Components.DashboardView;

    public abstract class DashboardElementContentViewModelBase : DialogViewModelBase, IDashboardElementContentViewModel
    {
        private readonly DashboardElementGuiStateModel _guiState;
        public string Name { get; }

        public bool IsVisible
        {
            get => _guiState.IsVisible;
            // An unchanged value returns early, so no notification is raised and IsVisibleChanged
            // is not called. Otherwise the state is written first, so notification handlers and
            // the hook already read the new value.
            set
            {
                if (_guiState.IsVisible == value)
                {
                    return;
                }
                _guiState.IsVisible = value;
                RaisePropertyChanged(() => IsVisible);
                IsVisibleChanged();
            }
        }

        public int RowIndex
        {
            get => _guiState.RowIndex;
            set
            {
                if (_guiState.RowIndex == value)
                {
                    return;
                }
                _guiState.RowIndex = value;
            }
        }

        public int ColumnIndex
        {
            get => _guiState.ColumnIndex;
            set
            {
                if (_guiState.ColumnIndex == value)
                {
                    return;
                }
                _guiState.ColumnIndex = value;
            }
        }

        protected DashboardElementContentViewModelBase(DashboardElementGuiStateModel guiState, string name, string itemName, IHelpManager dialogHelpManager)
            : base($"{itemName} - {name}", true, dialogHelpManager)
        {
            Name = name;
            _guiState = guiState;
        }

        public void UpdateWindowTitle(string evalItemName)
        {
            Title = $"{evalItemName} - {Name}";
        }

        protected virtual void IsVisibleChanged()
        {
        }
    }
}
