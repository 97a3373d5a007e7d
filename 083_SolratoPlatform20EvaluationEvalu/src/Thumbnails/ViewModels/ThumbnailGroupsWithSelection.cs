/*
 * Provides the selection logic shared by thumbnail group lists. Derived classes supply the groups
 * list, the per-group selection state and a SetSelection that reports whether anything changed. A
 * click is routed by selection mode. Single mode replaces the selection. Multiple mode selects a
 * shift-click range from an anchor, toggles on Ctrl or when the toggle setting is on, and
 * otherwise replaces. Every path that reports a real change notifies the manager callback through
 * SelectedThumbnailsChanged.
 */
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    public abstract class ThumbnailGroupsWithSelection : ValidatingViewModel, IThumbnailGroups
    {
        private readonly ThumbnailSettingsModel _thumbnailSettings;
        private readonly ThumbnailGroupsSelectionMode _selectionMode;
        private readonly IThumbnailSelectionCallback _thumbnailsManagerCallback;
        /// <summary>
        /// Anchor for shift-click ranges. It is set after ordinary clicks and by
        /// SelectFirstGroupIfAny, and left alone by shift-clicks.
        /// </summary>
        private IThumbnailViewModel _lastSelectionChangedItem;

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View model property.")]
        public abstract List<IThumbnailViewModel> Groups { get; set; }

        /// <summary>
        /// Must return true only when the group's state actually changed, because that decides
        /// whether the manager callback runs.
        /// </summary>
        protected abstract bool SetSelection(IThumbnailViewModel viewModel, bool value);

        public abstract bool IsSelected(IThumbnailViewModel curveGroupViewModel);

        public IEnumerable<IThumbnailViewModel> SelectedItems => Groups.Where(IsSelected);

        protected ThumbnailGroupsWithSelection(ThumbnailSettingsModel thumbnailSettings, ThumbnailGroupsSelectionMode selectionMode, IThumbnailSelectionCallback thumbnailsManagerCallback)
        {
            _thumbnailSettings = thumbnailSettings;
            _selectionMode = selectionMode;
            _thumbnailsManagerCallback = thumbnailsManagerCallback;
        }

        protected ThumbnailGroupsWithSelection(ThumbnailSettingsModel thumbnailSettings, IThumbnailSelectionCallback thumbnailsManagerCallback)
            : this (thumbnailSettings, ThumbnailGroupsSelectionMode.Multiple, thumbnailsManagerCallback)
        {}

        public virtual void SelectionRequested(IThumbnailViewModel curveGroupViewModel)
        {
            // Single mode ignores the modifier keys and the toggle setting.
            if (_selectionMode == ThumbnailGroupsSelectionMode.Single)
            {
                SingleSelectionRequested(curveGroupViewModel);
            }
            else
            {
                MultipleSelectionRequested(curveGroupViewModel);
            }
        }

        private void SingleSelectionRequested(IThumbnailViewModel curveGroupViewModel)
        {
            SelectSingleGroup(curveGroupViewModel);
            UpdateLastSelectionChangedItem(curveGroupViewModel);
        }

        private void MultipleSelectionRequested(IThumbnailViewModel curveGroupViewModel)
        {
            // A shift-click needs an anchor. Without one it falls through to toggle or replace.
            // Returning early keeps the anchor, so further shift-clicks extend from the same
            // point.
            if (_lastSelectionChangedItem != null && IsShiftPressed())
            {
                SelectWithShift(curveGroupViewModel);
                return;
            }

            // The toggle setting makes a plain click behave like a Ctrl-click.
            if (_thumbnailSettings.IsToggleSelection || IsControlPressed())
            {
                ToggleGroupSelection(curveGroupViewModel);
            }
            else
            {
                SelectSingleGroup(curveGroupViewModel);
            }

            UpdateLastSelectionChangedItem(curveGroupViewModel);
        }

        private void UpdateLastSelectionChangedItem(IThumbnailViewModel curveGroupViewModel)
        {
            // If the click left the group deselected, the anchor moves to the first
            // primary-selected group, or to null when there is none.
            _lastSelectionChangedItem = IsSelected(curveGroupViewModel) ? curveGroupViewModel : Groups.FirstOrDefault(g => g.IsPrimarySelected);
        }

        /// <summary>
        /// Virtual, so a derived class can replace the keyboard check.
        /// </summary>
        protected virtual bool IsControlPressed()
        {
            return Keyboard.Modifiers.HasFlag(ModifierKeys.Control);
        }

        protected virtual bool IsShiftPressed()
        {
            return Keyboard.Modifiers.HasFlag(ModifierKeys.Shift);
        }

        private void SelectWithShift(IThumbnailViewModel curveGroupViewModel)
        {
            var toBeSelected = new List<IThumbnailViewModel>();
            var indexOfLatest = Groups.IndexOf(_lastSelectionChangedItem);
            var indexOfCurrent = Groups.IndexOf(curveGroupViewModel);
            // Example: with the anchor at index 2 and a click at 5, groups 2 to 5 are collected.
            // With the anchor at 5 and a click at 2, the same groups are collected and then
            // reversed, so the list always starts at the anchor.
            if (indexOfLatest < indexOfCurrent)
            {
                for (var i = indexOfLatest; i <= indexOfCurrent; i++)
                {
                    toBeSelected.Add(Groups[i]);
                }
            }
            else
            {
                for (var i = indexOfCurrent; i <= indexOfLatest; i++)
                {
                    toBeSelected.Add(Groups[i]);
                }
                toBeSelected.Reverse();
            }

            SetSelected(toBeSelected);
        }

        private void ToggleGroupSelection(IThumbnailViewModel curveGroup)
        {
            // The callback runs only when SetSelection reports a change.
            if (!SetSelection(curveGroup, !IsSelected(curveGroup)))
            {
                return;
            }
            UpdateAfterSelectionChange();
        }

        public void SelectAllGroups()
        {
            // Ignored in single mode.
            if (_selectionMode == ThumbnailGroupsSelectionMode.Multiple)
            {
                SetSelected(Groups);
            }
        }

        public void SelectFirstGroupIfAny()
        {
            if (Groups.Any())
            {
                var groupToSelect = Groups.First();
                SelectSingleGroup(groupToSelect);
                _lastSelectionChangedItem = groupToSelect;
            }
            else
            {
                // With no groups, listeners are still notified so they can react to an empty
                // selection.
                UpdateAfterSelectionChange();
            }
        }

        protected void SetLastSelectionChangedItem(IThumbnailViewModel group)
        {
            _lastSelectionChangedItem = group;
        }

        private void SelectSingleGroup(IThumbnailViewModel groupToSelect)
        {
            SetSelected(new List<IThumbnailViewModel> {groupToSelect});
        }

        /// <summary>
        /// Deselects the groups outside the list first, then selects the listed ones, and sends one
        /// notification for the whole batch only if some state changed.
        /// </summary>
        public virtual void SetSelected(List<IThumbnailViewModel> toBeSelected)
        {
            var hasChanged = false;
            foreach (var deselectedGroup in Groups.Where(g => !toBeSelected.Contains(g)))
            {
                if (SetSelection(deselectedGroup, false))
                {
                    hasChanged = true;
                }
            }
            foreach (var group in toBeSelected)
            {
                if (SetSelection(group, true))
                {
                    hasChanged = true;
                }
            }

            if (hasChanged)
            {
                UpdateAfterSelectionChange();
            }
        }

        private void UpdateAfterSelectionChange()
        {
            _thumbnailsManagerCallback.SelectedThumbnailsChanged();
        }

        /// <summary>
        /// By default every selected group counts as primary. PrimarySelectedGroup returns the
        /// first of them in Groups order.
        /// </summary>
        public virtual bool IsPrimarySelected(IThumbnailViewModel curveGroupViewModel)
        {
            return IsSelected(curveGroupViewModel);
        }

        public IThumbnailViewModel PrimarySelectedGroup => Groups.FirstOrDefault(IsPrimarySelected);

        /// <summary>
        /// By default no group is secondary-selected and every group's acceptance state is
        /// Undecided. Derived classes override these.
        /// </summary>
        public virtual bool IsSecondarySelected(IThumbnailViewModel curveGroupViewModel)
        {
            return false;
        }

        public virtual GroupAcceptanceState AcceptanceState(IThumbnailViewModel curveGroupViewModel)
        {
            return GroupAcceptanceState.Undecided;
        }
    }
}
