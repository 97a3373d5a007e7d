/*
 * Represents one clickable plate image bound to a single option of a shared selection: IsSelected
 * reads and writes that selection, and a click selects it. The change notification for IsSelected
 * is raised only from Update, which the owning view model calls after it stores a selection.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Selection;

namespace Solrato.Platform20.Control.Common.Components.PosSettings.PlateSelect
{
    public sealed class RectangleSelectionViewModel : INotifyPropertyChanged
    {
        public RectangleSelectionViewModel(ISelection selection, RackType rackType)
        {
            Selection = selection ?? throw new ArgumentNullException(nameof(selection));
            RackType = rackType;
            PropertyChanger = new PropertyChangedModule(this);
            OnClick = new DelegateCommand(WhenClicked);
        }

        private ISelection Selection { get; }

        private RackType RackType { get; }
        private PropertyChangedModule PropertyChanger { get; }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged
        {
            add => PropertyChanger.PropertyChanged += value;
            remove => PropertyChanger.PropertyChanged -= value;
        }

        public ICommand OnClick { get; }

        /// <summary>
        /// True only when the rack type is RackType.Rack; every other rack type reads false.
        /// </summary>
        public bool IsRack => RackType == RackType.Rack;

        public bool IsSelected
        {
            get => Selection.IsSelected;
            // Writing here raises no PropertyChanged event, so a caller must call Update before
            // the view shows the change.
            set => Selection.IsSelected = value;
        }

        private void WhenClicked()
        {
            // A click only ever selects. Clicking a plate that is already selected sets true
            // again, and nothing here deselects it.
            IsSelected = true;
        }

        public void Update()
        {
            PropertyChanger.RaisePropertyChanged(nameof(IsSelected));
        }
    }
}
