/*
 * Image tile whose checkbox selects or deselects a whole selectable item. It shows as selected
 * only when the item reports SelectionState.All. Setting it to true selects all and false
 * deselects all. Then the shared ConnectedProperties is triggered, and every registered view, this
 * one included, re-raises Selected.
 */
using System.Windows.Media;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class SelectableImageViewModel : PropertyChangedNotifier, ISelectable
    {
        private readonly ISelectableItem _item;
        private readonly ConnectedProperties _parentSelection;

        public ImageSource Image { get; }
        public bool IsLockable { get; }
        public bool IsLocked { get; }

        public bool Selected
        {
            // Example: an item with only some parts selected reads false, and setting it to true
            // selects the rest.
            get { return _item.CurrentSelectionState() == SelectionState.All; }
            set
            {
                if (value)
                    _item.SelectAll();
                else
                    _item.DeselectAll();
                _parentSelection.TriggerUpdate();
            }
        }

        public SelectableImageViewModel(ISelectableItem item, ImageSource image, ConnectedProperties parentSelection, bool isLockable, bool isLocked)
        {
            _item = item;
            Image = image;
            IsLockable = isLockable;
            IsLocked = isLocked;
            _parentSelection = parentSelection;
            parentSelection.RegisterUpdateAction(() =>
            {
                RaisePropertyChanged(() => Selected);
            });
        }
    }
}
