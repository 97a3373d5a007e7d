/*
 * Filter section that groups curves by the flanking-solution text of one injection, chosen by an
 * injection type and index. The base class receives the entity and the curves. This class sets a
 * display name and derives a string key for each curve. A curve that lacks the injection gets the
 * missing-injection key, an Aba injection gives its flanking-solution text, and any other
 * injection gives an empty string.
 */
using System.Collections.Generic;

using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class AbaFlankingSolutionFilterSectionModel : InjectionCurveFilterSectionModel
    {
        internal new const string Name = "Flanking solution";

        public AbaFlankingSolutionFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, curves)
        {
            DisplayName = CreateDisplayName(Name);
        }

        /// <summary>
        /// Builds the stored entity for a new section of this type, bound to the given injection's
        /// own entity. It is internal, while the matching methods in the sibling sections are
        /// public.
        /// </summary>
        internal new static CurveFilterSectionEntity CreateDefaultEntity(
            InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return new CurveFilterSectionEntity(CurveFilterSectionType.AbaFlankingSolutionFilterSection, false, injectionTypeAndIndex.Entity);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemStringKey.CreateMissingInjectionKey();
            }
            if (curve.Injections.GetInjectionModel(injectionTypeAndIndex) is IInjectionModelAba abaInjection)
            {
                return new CurveFilterSectionItemStringKey(abaInjection.AbaFlankingSolution);
            }
            // An injection that exists but does not implement IInjectionModelAba falls through to
            // an empty-string key.
            return new CurveFilterSectionItemStringKey(string.Empty);
        }
    }
}
