/*
 * Defines a curve filter section that splits curves by whether the injection at this section's
 * injection type and index was paused, resumed or stopped. Each curve gets a boolean key from the
 * overridden key method, and curves without that injection get a missing-injection key.
 * ExcludePausedResumedStoppedInjections then switches the true-valued item on or off, depending on
 * whether this section's injection is among the ones passed in, and reports whether it changed
 * anything.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class PausedResumedStoppedFilterSectionModel : InjectionCurveFilterSectionModel
    {
        internal const string Name = "Paused, resumed, or stopped";

        public PausedResumedStoppedFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves) : base(entity, curves)
        {
            DisplayName = CreateDisplayName(Name);
            IsAlwaysCountedAsIncludedForDisplay = true;
        }

        public static InjectionInterfaceType InjectionInterfaceType => InjectionInterfaceType.Base;

        public static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // Builds the entity directly with the PausedResumedStoppedInjection type rather than
            // through the CreateDefaultCurveFilterSectionEntity helper that the poly sections use.
            return new CurveFilterSectionEntity(CurveFilterSectionType.PausedResumedStoppedInjection, false, injectionTypeAndIndex.Entity);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // Curves lacking this injection still get a key, so they can be sorted into an item
            // instead of reaching GetInjectionModel.
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemBooleanKey.CreateMissingInjectionKey();
            }

            return new CurveFilterSectionItemBooleanKey(curve.Injections.GetInjectionModel(injectionTypeAndIndex).IsPausedResumedStopped);
        }

        public bool ExcludePausedResumedStoppedInjections(params InjectionTypeAndIndexModel[] injectionTypes)
        {
            // Picks the item whose boolean key is true, meaning the paused, resumed or stopped
            // group. The cast expects every item key here to be a
            // CurveFilterSectionItemBooleanKey.
            CurveFilterSectionItemModel curveFilterSectionItem = FilterSectionItems.FirstOrDefault(s => ((CurveFilterSectionItemBooleanKey)s.Key).Value);
            if (curveFilterSectionItem == null)
            {
                return false; // no injection with such property found
            }

            // excludeCurves is true when this section's injection is not in the list; an empty
            // list therefore always gives true. For example, with the list {X}, a section for X
            // gets false (keep its item included) and a section for Y gets true (exclude it).
            bool excludeCurves = !injectionTypes.Any(i => Equals(i, InjectionTypeAndIndex));
            // If IsIncluded already equals !excludeCurves, there is nothing to change, and false
            // tells the caller no update happened.
            if (curveFilterSectionItem.IsIncluded != excludeCurves)
            {
                return false;
            }

            // The return value true means the item's inclusion was actually flipped.
            curveFilterSectionItem.IsIncluded = !excludeCurves;
            return true;
        }
    }
}
