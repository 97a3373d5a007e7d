/*
 * State for the popup that chooses a solution's control type. The four options it creates share
 * this popup and the same cell, and each closes the popup by setting IsOpen to false after
 * applying its choice.
 */
using System.Collections.ObjectModel;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public class SelectControlTypeViewModel : PropertyChangedNotifier
    {
        private bool _isOpen;

        public ObservableCollection<ControlTypeSelectionViewModel> ControlTypes { get; }

        public bool IsOpen
        {
            get => _isOpen;
            set
            {
                // Raised on every assignment, even when the value did not change.
                _isOpen = value; 
                RaisePropertyChanged(() => IsOpen);
            }
        }

        public SelectControlTypeViewModel(SolutionWithControlCellViewModel cell)
        {
            // The order of this list is the order of the options the user sees.
            ControlTypes = new ObservableCollection<ControlTypeSelectionViewModel>
            {
                new ControlTypeSelectionViewModel(this, ControlDataModelType.None, cell),
                new ControlTypeSelectionViewModel(this, ControlDataModelType.PositiveControl, cell),
                new ControlTypeSelectionViewModel(this, ControlDataModelType.NegativeControl, cell),
                new ControlTypeSelectionViewModel(this, ControlDataModelType.BlankControl, cell),
            };
        }
    }
}
