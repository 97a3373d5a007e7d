using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    /// <summary>
    /// Keeps each group view model paired with its model in CurveGroupMap; groups are matched by
    /// GroupKey, so a model with a known key updates the existing view model instead of creating a
    /// new one.
    /// </summary>
    public abstract class ThumbnailGroupsBase<TCurveGroupViewModel, TCurveGroupModel> : ThumbnailGroupsWithSelection
        where TCurveGroupViewModel : CurveGroupViewModel
        where TCurveGroupModel : ICurveGroupModel
    {
        private readonly IThumbnailGroupParentCallback _thumbnailsManagerCallback;

        private IGroupSelectionUpdater _groupSelectionUpdater;
        private bool _disposed;

        protected abstract void UpdateThumbnail(TCurveGroupViewModel curveGroupViewModel, TCurveGroupModel curveGroupModel);

        protected abstract TCurveGroupViewModel CreateCurveGroupViewModel(TCurveGroupModel group);

        private List<TCurveGroupViewModel> _groups = new List<TCurveGroupViewModel>();

        protected ThumbnailGroupsBase(ThumbnailSettingsModel thumbnailSettings, ThumbnailGroupsSelectionMode selectionMode, IThumbnailGroupParentCallback thumbnailsManagerCallback)
            : base(thumbnailSettings, selectionMode, thumbnailsManagerCallback)
        {
            _thumbnailsManagerCallback = thumbnailsManagerCallback;
            CurveGroupMap = new Dictionary<TCurveGroupViewModel, TCurveGroupModel>();
        }

        protected ThumbnailGroupsBase(ThumbnailSettingsModel thumbnailSettings, IThumbnailGroupParentCallback thumbnailsManagerCallback)
            : this(thumbnailSettings, ThumbnailGroupsSelectionMode.Multiple, thumbnailsManagerCallback)
        {
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View model property.")]
        public override List<IThumbnailViewModel> Groups
        {
            get => _groups.Cast<IThumbnailViewModel>().ToList();

            set => _groups = value.Cast<TCurveGroupViewModel>().ToList();
        }

        protected void SetGroups(List<TCurveGroupViewModel> newGroups)
        {
            _groups = newGroups;
            _thumbnailsManagerCallback.HandleGroupsChanged();
        }

        protected Dictionary<TCurveGroupViewModel, TCurveGroupModel> CurveGroupMap { get; }

        protected TCurveGroupModel FindCurveGroupModelBase(TCurveGroupViewModel curveGroupViewModel)
        {
            return CurveGroupMap[curveGroupViewModel];
        }

        /// <summary>
        /// Populate thumbnails given new curve groups and a set of updated curve groups.
        /// The selection is updated.
        /// Note: New curve groups should be a super set of the updated curve groups.
        /// </summary>
        /// <param name="newGroups">All new groups, should be bigger than or equal to updatedGroups</param>
        /// <param name="updatedGroups">If null, newGroups is used</param>
        /// <param name="updateSelection">If true, the previously selected groups are selected again</param>
        public void PopulateThumbnails(
            IEnumerable<TCurveGroupModel> newGroups,
            IEnumerable<TCurveGroupModel> updatedGroups,
            bool updateSelection)
        {
            // Selection is captured as group keys before the map changes, because view models for
            // removed groups are disposed and taken out of the map below, and the lookup would
            // then throw.
            var preChangeSelected = SelectedItems.Select(si => FindCurveGroupModelBase((TCurveGroupViewModel)si).GroupKey).ToList();

            var allNewCurveGroupModels = newGroups as TCurveGroupModel[] ?? newGroups.ToArray();

            // Removal must happen before the map update, so keys absent from the new set are
            // dropped instead of being reused.
            var anyRemoved = RemoveUnusedCurveGroupsFromMap(allNewCurveGroupModels.ToList());

            // A null updatedGroups means every new group counts as updated, so all thumbnails are
            // refreshed.
            var updatedCurveGroupModels = (updatedGroups?.ToArray()) ?? allNewCurveGroupModels;

            CreateAndUpdateThumbnails(allNewCurveGroupModels, updatedCurveGroupModels, allNewCurveGroupModels, anyRemoved);

            if (updateSelection)
            {
                UpdateSelection(preChangeSelected);
            }
        }

        public void PopulateThumbnails(
            IEnumerable<TCurveGroupModel> newGroups,
            IEnumerable<TCurveGroupModel> updatedGroups)
        {
            PopulateThumbnails(newGroups, updatedGroups, true);
        }

        public void PopulateThumbnails(IEnumerable<TCurveGroupModel> newGroups)
        {
            PopulateThumbnails(newGroups, null, true);
        }

        /// <summary>
        /// Populate thumbnails given new curve groups and a set of updated curve groups.
        /// The currently selected groups are kept as selected.
        /// Note: New curve groups should be a super set of the updated curve groups.
        /// </summary>
        public void PopulateThumbnails(IEnumerable<TCurveGroupModel> newGroups, IEnumerable<TCurveGroupModel> updatedGroups, IEnumerable<TCurveGroupModel> allGroups)
        {
            var allNewCurveGroupModels = newGroups as TCurveGroupModel[] ?? newGroups.ToArray();
            var updatedCurveGroupModels = updatedGroups.ToArray();
            var allActiveGroups = allGroups.ToArray();

            // Find previously selected
            var preChangeSelected = SelectedItems.Select(si => FindCurveGroupModelBase((TCurveGroupViewModel)si).GroupKey).ToList();

            // Must run before RemoveUnusedCurveGroupsFromMap, because afterwards the removed
            // entries are gone from the map and cannot be detected.
            var anyRemovedThatIsSelected = AnyRemovedThatIsSelected(allActiveGroups);
            var anyRemoved = RemoveUnusedCurveGroupsFromMap(allActiveGroups);

            CreateAndUpdateThumbnails(allNewCurveGroupModels, updatedCurveGroupModels, allActiveGroups, anyRemoved);

            // Update the selection if any selected curve group is in last update, if nothing was selected or if a selected group was removed
            if (anyRemovedThatIsSelected
                || !preChangeSelected.Any()
                || SelectedItems.Select(si => FindCurveGroupModelBase((TCurveGroupViewModel)si))
                    .Intersect(updatedCurveGroupModels)
                    .Any())
            {
                UpdateSelection(preChangeSelected);
            }
        }

        /// <summary>
        /// True when a selected view model maps to a model whose key is missing from
        /// allActiveGroups; the map is only read here.
        /// </summary>
        private bool AnyRemovedThatIsSelected(IEnumerable<TCurveGroupModel> allActiveGroups)
        {
            var newCurveGroupModels = allActiveGroups as TCurveGroupModel[] ?? allActiveGroups.ToArray();
            var unusedGroups = CurveGroupMap.Where(groupMapEntry => !newCurveGroupModels.Select(g => g.GroupKey).Contains(groupMapEntry.Value.GroupKey)).Select(groupMapEntry => groupMapEntry.Value);
            return SelectedItems.Any(si => unusedGroups.Any(g => g.Equals(FindCurveGroupModelBase((TCurveGroupViewModel)si))));
        }

        private void CreateAndUpdateThumbnails(TCurveGroupModel[] newCurveGroupModels, TCurveGroupModel[] updatedGroups, TCurveGroupModel[] allGroups, bool anyRemoved)
        {
            // Update curve group map 
            UpdateCurveGroupMap(allGroups);

            // If any group removed or any new group, recreate the group filled with curve groups generated from current state of map
            if (newCurveGroupModels.Any() || anyRemoved)
            {
                // The group list is rebuilt only when the set of groups may have changed; pure
                // updates keep the existing list and the layout with it.
                SetGroups();
            }

            // The thumbnails
            UpdateThumbnails(updatedGroups?.Union(newCurveGroupModels) ?? newCurveGroupModels);
        }

        /// <summary>
        /// The map is keyed by view model, so finding an entry by GroupKey is a linear scan. If a
        /// key were ever present twice, only the first match would be updated.
        /// </summary>
        private void UpdateCurveGroupMap(TCurveGroupModel[] allNewCurveGroupModels)
        {
            foreach (var group in allNewCurveGroupModels)
            {
                // Look for matching key in existing map.
                var matching = CurveGroupMap.Where(entry => entry.Value.GroupKey.Equals(group.GroupKey)).ToList();
                
                if (!matching.Any())
                {
                    // New grouping key was found, create a new curve group view model
                    var viewModel = CreateCurveGroupViewModel(group);

                    // Store the new view model and curve group model in the map
                    CurveGroupMap[viewModel] = group;
                }
                else
                {
                    // Key was found, new curve is an update of previous curve group! Update the grouping map.

                    var threshold = matching.First().Key;
                    CurveGroupMap[threshold] = group;
                    // Swapping the model under an existing view model keeps its identity, so its
                    // selection state and the bound thumbnail survive the update.
                    threshold.Group = group;
                }
            }
        }

        /// <summary>
        /// Keys that are no longer present are ignored. If none of the previous keys remain, the
        /// first group is selected, so a non-empty list is never left without a selection.
        /// </summary>
        private void UpdateSelection(ICollection<string> preChangeSelected)
        {
            var nowSelectedItems = Groups.Where(g => preChangeSelected.Contains(FindCurveGroupModelBase((TCurveGroupViewModel)g).GroupKey)).ToList();
            if (nowSelectedItems.Any())
            {
                SetSelected(nowSelectedItems);
            }
            else
            {
                SelectFirstGroupIfAny();
            }
        }


        /// <summary>
        /// Update all Thumbnails
        /// </summary>
        public void UpdateThumbnails()
        {
            foreach (var curveGroupAndModel in CurveGroupMap)
            {
                UpdateThumbnail(curveGroupAndModel.Key, curveGroupAndModel.Value);
            }
        }

        /// <summary>
        /// Update changed thumbnails
        /// </summary>
        public void UpdateThumbnails(IEnumerable<TCurveGroupModel> changedCurveGroupModels)
        {
            // Entries are matched by GroupKey rather than by model equality, so a model whose key
            // is already in the map still updates that entry's thumbnail.
            var curveGroupModels = changedCurveGroupModels as TCurveGroupModel[] ?? changedCurveGroupModels.ToArray();
            foreach (var curveGroupAndModel in CurveGroupMap)
            {
                var curveGroupViewModel = curveGroupAndModel.Key;
                var curveGroupModel = curveGroupAndModel.Value;
                
                if (curveGroupModels.Any(cg => cg.GroupKey.Equals(curveGroupModel.GroupKey)))
                {
                    UpdateThumbnail(curveGroupViewModel, curveGroupModel);
                }
            }
        }

        /// <summary>
        /// The order follows GroupKey, so a rebuild yields the same order whatever order the models
        /// arrived in.
        /// </summary>
        protected virtual void SetGroups()
        {
            SetGroups(CurveGroupMap.OrderBy(entry => entry.Value.GroupKey).Select(e => e.Key).ToList());
        }

        /// <summary>
        /// Remove all curve group view models from the grouping map that are no longer found in curve groups produced by group handler
        /// </summary>
        /// <returns> True if anything removed </returns>
        bool RemoveUnusedCurveGroupsFromMap(IEnumerable<TCurveGroupModel> allActiveGroups)
        {
            var newCurveGroupModels = allActiveGroups as TCurveGroupModel[] ?? allActiveGroups.ToArray();
            var unusedEntries = CurveGroupMap.Where(
                groupMapEntry =>
                    !newCurveGroupModels.Select(g => g.GroupKey).Contains(groupMapEntry.Value.GroupKey)).ToList();

            var anyUnused = unusedEntries.Count > 0;

            // Entries are collected with ToList before removal, because changing the dictionary
            // while enumerating it would throw.
            unusedEntries.ForEach(unsedMapEntry => CurveGroupMap.Remove(unsedMapEntry.Key));

            // Disposal comes after the entries leave the map, so no lookup can return a disposed
            // view model.
            unusedEntries.ForEach(unsedMapEntry => unsedMapEntry.Key.Dispose());

            return anyUnused;
        }

        public void ConnectGroupSelectionUpdater(IGroupSelectionUpdater groupSelectionUpdater)
        {
            _groupSelectionUpdater = groupSelectionUpdater;
        }

        public void UpdateSelectionForAllGroups()
        {
            foreach (CurveGroupViewModel thumbnailViewModel in Groups)
            {
                thumbnailViewModel.SelectionUpdated();
            }

            _groupSelectionUpdater?.UpdateSelectedGroup();
        }

        protected override void Dispose(bool disposing)
        {
            // This makes repeated Dispose calls a no-op, so view models in the map are never
            // disposed twice.
            if (_disposed) { return; }

            if (disposing)
            {
                DisposeGroupMap();
            }

            base.Dispose(disposing);

            _disposed = true;
        }

        private void DisposeGroupMap()
        {
            CurveGroupMap.Keys.ToList().ForEach(g => g.Dispose());
            CurveGroupMap.Clear();
        }
    }
}
