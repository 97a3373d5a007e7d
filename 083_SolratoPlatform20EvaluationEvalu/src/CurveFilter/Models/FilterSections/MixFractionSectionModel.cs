/*
 * Groups curves by the integer mix fraction of one chosen injection. It gives the shared injection
 * base class the keys it uses to build items and to filter curves.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class MixFractionSectionModel : InjectionCurveFilterSectionModel
    {
        private const string Name = "Mix fraction";

        public MixFractionSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves) : base(entity,
            curves)
        {
            // Runs after the base constructor has read the injection, whose text prefixes the
            // name.
            DisplayName = this.CreateDisplayName(Name);
        }

        public new static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // Builds the same entity shape as the base-class default helper: this section type,
            // the flag false, and the injection's entity.
            return new CurveFilterSectionEntity(CurveFilterSectionType.MixFractionFilterSection, false, injectionTypeAndIndex.Entity);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemStringKey.CreateMissingInjectionKey();
            }
            return new CurveFilterSectionItemIntegerKey(curve.Injections.GetInjectionModel(injectionTypeAndIndex).MixFraction);
        }
    }
}
