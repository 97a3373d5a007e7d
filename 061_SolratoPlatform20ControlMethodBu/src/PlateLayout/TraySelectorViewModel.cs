/*
 * Adds an expanded state to the tray view model. ExpandTrayCommand can only switch it on, so
 * collapsing has to go through the IsExpanded setter. Every real change raises the property
 * notification and then ExpandedChanged, so event handlers run after bindings have been told.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;
using System;
using System.Windows.Input;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout
{
    public class TraySelectorViewModel : TrayViewModel
    {
        private bool _isExpanded;

        public TraySelectorViewModel(Method method, PositioningTray tray, IPlateViewModelFactory plateFactory, int trayIndex, bool gxPPublishedMode, bool isGxPmode)
            : base(method, tray, plateFactory, trayIndex, gxPPublishedMode, isGxPmode)
        {
            // When the tray is already expanded, the setter's equality guard turns this into a
            // no-op, and no event is raised.
            ExpandTrayCommand = new DelegateCommand(() => { IsExpanded = true; });
        }

        public ICommand ExpandTrayCommand { get; }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                if (_isExpanded == value)
                    return;
                _isExpanded = value;
                RaisePropertyChanged(() => IsExpanded);
                ExpandedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised only when IsExpanded actually changes, with this view model as the sender.
        /// </summary>
        public event EventHandler<EventArgs> ExpandedChanged;
    }
}
