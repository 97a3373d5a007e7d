/*
 * Drives the popup list of control types. It builds a fixed list of four options and listens to
 * each option's selection event. On a pick it stores the option's type, informs the callback,
 * closes the popup and raises SelectedControlType.
 */
using System;
using System.Collections.ObjectModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
    public class SelectControlTypeViewModel : PropertyChangedNotifier
    {
        private readonly IControlTypeSelectionCallback _callback;

        /// <summary>
        /// Setting this directly raises nothing; only a pick from the list notifies, so callers
        /// that write it raise their own notification.
        /// </summary>
        public MethodRunInjectionControlType SelectedControlType { get; set; }

        public ObservableCollection<ControlTypeViewModel> ControlTypes { get; }

        private bool _isOpen;
        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                // Raises on every set, even when the value is unchanged.
                _isOpen = value;
                RaisePropertyChanged(() => IsOpen);
            }
        }

        public SelectControlTypeViewModel(IControlTypeSelectionCallback callback, MethodRunInjectionControlType selectedControlType)
        {
            _callback = callback;
            SelectedControlType = selectedControlType;
            ControlTypes = new ObservableCollection<ControlTypeViewModel>
            {
                new ControlTypeViewModel("Not a control", MethodRunInjectionControlType.None),
                new ControlTypeViewModel("Positive control", MethodRunInjectionControlType.PositiveControl),
                new ControlTypeViewModel("Negative control", MethodRunInjectionControlType.NegativeControl),
                new ControlTypeViewModel("Blank",MethodRunInjectionControlType.BlankControl)
            };

            foreach (var controlType in ControlTypes)
            {
                controlType.ControlTypeSelectedEventHandler += ControlTypeSelectedEventHandler;
            }
        }

        private void ControlTypeSelectedEventHandler(object sender, EventArgs eventArgs)
        {
            // The sender is the ControlTypeViewModel whose command fired. The callback is told
            // before the popup closes and before the change notification goes out.
            var controlTypeViewModel = (ControlTypeViewModel)sender;
            SelectedControlType = controlTypeViewModel.ControlType;

            _callback.ControlTypeSelected(this, SelectedControlType);
            IsOpen = false;
            RaisePropertyChanged(() => SelectedControlType);
        }
    }
}
