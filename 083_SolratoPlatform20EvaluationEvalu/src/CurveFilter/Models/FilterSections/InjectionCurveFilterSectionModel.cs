/*
 * Provides the shared machinery for filter sections that sort curves by a value of one particular
 * injection. Each subclass supplies only GetInjectionDependentFilterItemKey, which maps a curve to
 * a key. This class uses that one mapping to create items from the distinct keys, to mark which
 * items occur in a given curve set, and to decide which curves pass. The injection is read from
 * the entity in the constructor before any keys are computed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public abstract class InjectionCurveFilterSectionModel : CurveFilterSectionModel
    {
        /// <summary>
        /// This is null when the entity carries no injection. It is set once in the constructor and
        /// passed to every key lookup.
        /// </summary>
        internal InjectionTypeAndIndexModel InjectionTypeAndIndex { get; }

        /// <summary>
        /// This is called from the base constructor before the subclass constructor body runs, so
        /// overrides must rely only on their arguments.
        /// </summary>
        protected abstract CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve,
            InjectionTypeAndIndexModel injectionTypeAndIndex);

        protected static CurveFilterSectionEntity CreateDefaultCurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType,
            InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return new CurveFilterSectionEntity(curveFilterSectionType, false, injectionTypeAndIndex.Entity);
        }
        
        protected InjectionCurveFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves) : base(entity)
        {
            // This must come before AddAllInternal, because computing the keys passes
            // InjectionTypeAndIndex to the subclass.
            if (Entity.InjectionTypeAndIndex != null)
            {
                InjectionTypeAndIndex = new InjectionTypeAndIndexModel(Entity.InjectionTypeAndIndex);
            }
            if (IsEmptyDefaultEntity)
            {
                AddAllInternal(curves);
                // Preselection runs only after the items from the curves have been added.
                PreselectFilterSectionItems(Entity);
            }
        }

        protected string CreateDisplayName(string filterSectionTypeName)
        {
            return CreateDisplayName(InjectionTypeAndIndex, filterSectionTypeName);
        }
        internal static string CreateDisplayName(InjectionTypeAndIndexModel injectionTypeAndIndex, string filterSectionTypeName)
        {
            // With the section name "Flow rate", the result is the injection's string form
            // followed by " (Flow rate)". A null injection concatenates as empty text, which gives
            // " (Flow rate)".
            return injectionTypeAndIndex + " (" + filterSectionTypeName + ")";
        }

        public bool IsEqualInjectionIndexAndType(InjectionTypeAndIndexModel injectionTypeAndIndex,
            CurveFilterSectionType curveFilterSectionType)
        {
            return InjectionTypeAndIndex.Equals(injectionTypeAndIndex) && CurveFilterSectionType == curveFilterSectionType;
        }

        protected override void AddAllItems(IEnumerable<ICurveModel> curves)
        {
            AddAllInternal(curves);
        }
        
        protected override void UpdateSectionItemsRelevanceForCurves(IEnumerable<ICurveModel> curves)
        {
            // The keys are materialized once, so Contains does not recompute every curve's key for
            // each item.
            var curveFilterSectionItemKeys = GetDistinctInjectionDependentKeys(curves).ToList();
            foreach (var filterSectionItem in FilterSectionItems)
            {
                var curveFilterSectionItemInCurves = curveFilterSectionItemKeys.Contains(filterSectionItem.Key);
                filterSectionItem.IsRelevantForCurrentCurves = curveFilterSectionItemInCurves;
            }
        }

        private void AddAllInternal(IEnumerable<ICurveModel> curveModels)
        {
            foreach (var key in GetDistinctInjectionDependentKeys(curveModels))
            {
                AddItem(new CurveFilterSectionItemModel(new CurveFilterSectionItemEntity(key.Entity, true)));
            }
        }
        
        private IEnumerable<CurveFilterSectionItemKey> GetDistinctInjectionDependentKeys(IEnumerable<ICurveModel> curveModels)
        {
            var concentrationKeys = curveModels.Select(curve => GetInjectionDependentFilterItemKey(curve, InjectionTypeAndIndex)).ToList();
            IEnumerable<CurveFilterSectionItemKey> distinctConcentrationKeys;
            // Concentration keys get their own comparer, and any other mix of key kinds falls back
            // to the keys' own equality. An empty curve set passes All and simply yields no keys.
            if (concentrationKeys.All(k => k is CurveFilterSectionItemConcentrationsKey))
            {
                distinctConcentrationKeys = concentrationKeys.Cast<CurveFilterSectionItemConcentrationsKey>().Distinct(new CurveFilterSectionItemConcentrationsKeyComparer());
            }
            else
            {
                distinctConcentrationKeys = concentrationKeys.Distinct();
            }
            // The order uses the keys' default comparison, so items appear sorted by value.
            distinctConcentrationKeys = distinctConcentrationKeys.OrderBy(key => key);
            return distinctConcentrationKeys;
        }
        
        public override IEnumerable<ICurveModel> FilterCurves(IEnumerable<ICurveModel> curvesToFilter)
        {
            // A curve passes when its key equals the key of any included item. The key is
            // recomputed for each item checked.
            return curvesToFilter.Where(curve =>
                FilterSectionItems.Any(sectionItemModel =>
                    sectionItemModel.IsIncluded && GetInjectionDependentFilterItemKey(curve, InjectionTypeAndIndex).Equals(sectionItemModel.Key)));
        }
    }
}
