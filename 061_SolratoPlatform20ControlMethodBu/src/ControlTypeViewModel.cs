/*
 * Represents one entry in the control-type list: a display label, the control type it stands for,
 * and a command that reports a click on the entry by raising ControlTypeSelectedEventHandler with
 * this instance as sender and null event args; the owning list subscribes to that event to record
 * the choice.
 */
using System;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
    public class ControlTypeViewModel : PropertyChangedNotifier
    {

        public event EventHandler ControlTypeSelectedEventHandler;

        public string ControlTypeString { get; }

        private MethodRunInjectionControlType _controlType;
        public MethodRunInjectionControlType ControlType
        {
            get { return _controlType; }
            set
            {
                if (_controlType == value)
                {
                    return;
                }

                _controlType = value;
                RaisePropertyChanged(() => ControlType);
            }
        }

        public System.Windows.Input.ICommand SelectControlTypeCommand
        {
            get
            {
                // A new command is built on every read of the property, and invoking it does
                // nothing when no handler is attached.
                return new DelegateCommand(() =>
               {
                   ControlTypeSelectedEventHandler?.Invoke(this, null);
               });
            }
        }

        public ControlTypeViewModel(string name, MethodRunInjectionControlType controlType)
        {
            ControlTypeString = name;
            ControlType = controlType;
        }
    }
}
