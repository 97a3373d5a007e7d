/*
 * Groups curves by the mix solution text of one chosen injection. It supplies string keys to the
 * shared injection base class, which builds one item per distinct key and filters curves against
 * the included ones.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class MixSolutionSectionModel : InjectionCurveFilterSectionModel
    {
        private const string Name = "Mix solution";

        public MixSolutionSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves) : base(entity,
            curves)
        {
            DisplayName = this.CreateDisplayName(Name);
        }

        public new static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // Equivalent to the base-class default entity helper: this section type, the flag
            // false, and the injection's entity.
            return new CurveFilterSectionEntity(CurveFilterSectionType.MixSolutionFilterSection, false, injectionTypeAndIndex.Entity);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // Curves without the chosen injection share the string missing-injection key, so
            // together they form a single item.
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemStringKey.CreateMissingInjectionKey();
            }
            return new CurveFilterSectionItemStringKey(curve.Injections.GetInjectionModel(injectionTypeAndIndex).MixSolution);
        }
    }
}
