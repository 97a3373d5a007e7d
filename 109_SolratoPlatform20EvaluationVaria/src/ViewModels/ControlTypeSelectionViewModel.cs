/*
 * Represents one option in the control-type popup. Running its command writes the option's control
 * type into the owning solution cell and then closes the shared popup.
 */
using System.Windows.Input;

using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public class ControlTypeSelectionViewModel : PropertyChangedNotifier
    {
        private readonly SelectControlTypeViewModel _popup;
        private readonly SolutionWithControlCellViewModel _cell;

        public string ControlTypeString { get; }
        public ControlDataModelType ControlType { get; set; }

        /// <summary>
        /// A new DelegateCommand is created on every read of this property; it has no can-execute
        /// condition, so it always runs.
        /// </summary>
        public ICommand SelectControlTypeCommand => new DelegateCommand(() =>
        {
            _cell.SelectedControlType = ControlType;
            _popup.IsOpen = false;
        });

        public ControlTypeSelectionViewModel(SelectControlTypeViewModel popup, ControlDataModelType controlType, SolutionWithControlCellViewModel cell)
        {
            _popup = popup;
            _cell = cell;
            // The display text is computed once here, so later assignments to ControlType do not
            // change the label.
            ControlTypeString = EnumDisplayNames.ToDisplayName(controlType);
            ControlType = controlType;
        }
    }
}
