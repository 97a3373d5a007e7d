/*
 * Base model for one section of the curve filter. It wraps a persisted section entity and mirrors
 * the entity's items as item models. Subclasses rebuild the items from the current curves and
 * filter curves by the keys of the included items. UpdateFilterSectionItems records the stored
 * inclusion first, then clears and rebuilds the items through AddAllItems. After that it either
 * applies the entity's preselected keys, when the entity had no items, or restores the earlier
 * selection. AddItem and RemoveAllItems change the item list and the entity's item list together,
 * so both must be used to keep them in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public abstract class CurveFilterSectionModel
    {
        /// <summary>
        /// Built from the entity's items in the constructor and changed only together with them.
        /// </summary>
        private readonly List<CurveFilterSectionItemModel> _filterSectionItems;
        private readonly IPreselectCondition _preselectCondition;
        private bool _isHidden;

        protected abstract void AddAllItems(IEnumerable<ICurveModel> curves);

        public abstract IEnumerable<ICurveModel> FilterCurves(IEnumerable<ICurveModel> curvesToFilter);

        protected CurveFilterSectionModel(
            CurveFilterSectionEntity entity,
            IPreselectCondition preselectCondition)
        {
            Entity = entity;
            _filterSectionItems = entity.FilterSectionItems
                .Select(item => new CurveFilterSectionItemModel(item))
                .ToList();
            _preselectCondition = preselectCondition;
        }

        protected CurveFilterSectionModel(CurveFilterSectionEntity entity) : this(entity, new AlwaysPreselectCondition())
        {
        }

        internal CurveFilterSectionEntity Entity { get; set; }

        public CurveFilterSectionType CurveFilterSectionType => Entity.CurveFilterSectionType;

        public string DisplayName { get; set; }

        public bool IsExpanded
        {
            get { return Entity.IsExpanded; }
            set { Entity.IsExpanded = value; }
        }

        public void UpdateFilterSectionItems(IEnumerable<ICurveModel> curves)
        {
            // All three values are read before RemoveAllItems clears the entity's items, because
            // the stored state is lost afterwards.
            var shouldPreselectFilterSectionItems = IsEmptyDefaultEntity;
            // Also true when there are no items. If every stored item was included, nothing is
            // restored, and the rebuilt items keep the inclusion that AddAllItems gave them.
            var filterSectionWasAddedAfter70 = Entity.FilterSectionItems.All(item => item.IsIncluded);
            var preSelected = Entity.FilterSectionItems.Where(item => item.IsIncluded).Select(item => item.Key).ToList();

            RemoveAllItems();
            AddAllItems(curves);

            if (shouldPreselectFilterSectionItems)
            {
                PreselectFilterSectionItems(Entity);
            }
            else
            if (!filterSectionWasAddedAfter70)
            {
                // Stored A included and B excluded, rebuilt to A, B and C, leaves only A included.
                // If every stored item was excluded, preSelected is empty and
                // SelectFilterSectionItems changes nothing.
                SelectFilterSectionItems(Entity, preSelected);
            }
        }

        public void UpdateFilterSectionItemsRelevanceForCurves(IEnumerable<ICurveModel> curves)
        {
            UpdateSectionItemsRelevanceForCurves(curves);
        }

        /// <summary>
        /// Does nothing by default; subclasses override it to update item relevance.
        /// </summary>
        protected virtual void UpdateSectionItemsRelevanceForCurves(IEnumerable<ICurveModel> curves)
        {
        }

        public bool HasFilterSectionItemsRelevantForFiltering
        {
            get
            {
                var itemsRelevantForFiltering = FilterSectionItems.Where(i => i.IsRelevantForCurrentCurves).ToList();
                if (!itemsRelevantForFiltering.Any())
                {
                    return false;
                }
                // remove all items from "This curve has no Injection"/"Value not calculated for this curve"
                // and "Missing injection type" as they are no sensible filter options
                if (itemsRelevantForFiltering.Count == 2)
                {
                    var countMissingInjection  = itemsRelevantForFiltering
                        .Count(i => i.IsMissingInjection);
                    if (countMissingInjection == 1)
                    {
                        var rest = itemsRelevantForFiltering
                            .All(i => i.IsMissingValue);
                        if (rest)
                        {
                            return false; 
                        }
                    }
                }
                // With a single relevant item, the section is only worth showing if some item,
                // relevant or not, is currently excluded.
                return itemsRelevantForFiltering.Count > 1
                       || (itemsRelevantForFiltering.Count == 1 && IsBlockingAnyCurves);
            }
        }

        public bool IsAvailableForFiltering => HasFilterSectionItemsRelevantForFiltering && !IsHidden;

        public bool IsHidden
        {
            get { return _isHidden; }
            set { _isHidden = value; }
        }

        public bool IsSolutionFilterSection =>
            CurveFilterSectionType.Equals(CurveFilterSectionType.SolutionFilterSection);

        /// <summary>
        /// Read-only view; items must be added through AddItem so the entity stays in step.
        /// </summary>
        public ReadOnlyCollection<CurveFilterSectionItemModel> FilterSectionItems => _filterSectionItems.AsReadOnly();

        public void AddItem(CurveFilterSectionItemModel item)
        {
            _filterSectionItems.Add(item);
            Entity.FilterSectionItems.Add(item.Entity);
        }

        protected void RemoveAllItems()
        {
            _filterSectionItems.Clear();
            Entity.FilterSectionItems.Clear();
        }

        /// <summary>
        /// True for a newly created entity with no stored items, which is the case that triggers
        /// preselection.
        /// </summary>
        protected bool IsEmptyDefaultEntity => !Entity.FilterSectionItems.Any();

        internal bool IsBlockingAnyCurves => FilterSectionItems.Any(choice => !choice.IsIncluded);

        internal CurveFilterSectionItemKey[] FilterSectionItemsIncluded => FilterSectionItems
            .Where(choice => choice.IsIncluded)
            .Select(choice => choice.Key)
            .ToArray();

        protected void PreselectFilterSectionItems(CurveFilterSectionEntity filterSectionEntity)
        {
            // The condition receives whether the section holds more than one item and can veto
            // preselection entirely. The inclusion set by AddAllItems is then kept.
            if (!_preselectCondition.IsConditionFulfilled(FilterSectionItems.Count > 1))
            {
                return;
            }
            SelectFilterSectionItems(filterSectionEntity, filterSectionEntity.PreselectedFilterSectionItemKeys);
            // Runs after the key selection, so missing-injection items end up included even when
            // the preselected keys left them out.
            PreselectAnyMissingInjectionFilterSectionItem(filterSectionEntity);
        }

        private static void PreselectAnyMissingInjectionFilterSectionItem(CurveFilterSectionEntity filterSectionEntity)
        {
            // preselect "Missing Injection Type(s)" solution or none filter section item to not accidentally
            // block curves if all others are deselected
            var missingInjectionFilterSectionItems = filterSectionEntity.FilterSectionItems
                .Where(item => item.Key.IsMissingInjection);
            foreach (var curveFilterSectionItem in missingInjectionFilterSectionItems)
            {
                curveFilterSectionItem.IsIncluded = true;
            }
        }

        protected static void SelectFilterSectionItems(
            CurveFilterSectionEntity filterSection,
            IEnumerable<CurveFilterSectionItemKeyEntity> filterSectionItemKeyEntitiesToSelect)
        {
            if (filterSectionItemKeyEntitiesToSelect == null)
            {
                return;
            }
            // Both sides pass through the same key conversion, so Contains compares like with
            // like.
            var filterSectionItemKeysToSelect = filterSectionItemKeyEntitiesToSelect
                .Select(CurveFilterSectionItemModel.GetTypedCurveFilterSectionItemKey)
                .ToList();
            
            // An empty key list returns before the items are touched, so it never deselects every
            // item.
            if (!filterSectionItemKeysToSelect.Any())
            {
                return;
            }
            // This check comes after the key checks, so a null section with no keys returns
            // without error.
            if (filterSection == null)
            {
                throw new ArgumentNullException(nameof(filterSection));
            }
            foreach (var curveFilterSectionItem in filterSection.FilterSectionItems)
            {
                // Every item is overwritten: listed keys become included and all others excluded.
                curveFilterSectionItem.IsIncluded =
                    filterSectionItemKeysToSelect.Contains(
                        CurveFilterSectionItemModel.GetTypedCurveFilterSectionItemKey(
                            curveFilterSectionItem.Key)
                    );
            }
        }
    }
}
