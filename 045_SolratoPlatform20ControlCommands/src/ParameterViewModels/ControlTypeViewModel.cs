/*
 * One entry in the control-type popup. It holds a display name and a control type, and its command
 * raises ControlTypeSelectedEventHandler with this entry as the sender and null event args.
 */
using System;
using System.Windows.Input;

using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    public class ControlTypeViewModel : PropertyChangedNotifier
    {
        public event EventHandler ControlTypeSelectedEventHandler;

        public string ControlTypeString { get; }

        /// <summary>
        /// The enum member name is used, so PositiveControl gives "PositiveControl".
        /// </summary>
        public string AutomationId => _controlType.ToString();

        public MethodRunInjectionControlType ControlType
        {
            get => _controlType;
            set
            {
                // Assigning the current value raises no notice.
                if (_controlType == value)
                {
                    return;
                }

                _controlType = value;
                RaisePropertyChanged(() => ControlType);
            }
        }

        /// <summary>
        /// A new command is created on each read; it holds no state, so repeated reads behave
        /// alike.
        /// </summary>
        public ICommand SelectControlTypeCommand =>
            new DelegateCommand(() => ControlTypeSelectedEventHandler?.Invoke(this, null));

        private MethodRunInjectionControlType _controlType;


        public ControlTypeViewModel(
            string name,
            MethodRunInjectionControlType controlType)
        {
            ControlTypeString = name;
            // Assigned through the setter, so the equality check also applies here.
            ControlType = controlType;
        }
    }
}
