/*
 * Filter section that groups curves by the dilution of one injection, chosen by an injection type
 * and index. Whatever kind the injection is, its Dilution becomes a float key. Curves without the
 * injection get a missing-injection key.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class DilutionSectionModel : InjectionCurveFilterSectionModel
    {
        private new const string Name = "Dilution";

        public DilutionSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            :base(entity, curves)
        {
            DisplayName = CreateDisplayName(Name);
        }

        /// <summary>
        /// Creates the entity directly with the dilution section type, passing false and the
        /// injection's own entity, as the Aba sections do.
        /// </summary>
        public new static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return new CurveFilterSectionEntity(CurveFilterSectionType.DilutionFilterSection, false, injectionTypeAndIndex.Entity);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemStringKey.CreateMissingInjectionKey();
            }
            // No cast is needed because Dilution is read straight from the injection model, so
            // every injection found on the curve yields a float key.
            return new CurveFilterSectionItemFloatKey(curve.Injections.GetInjectionModel(injectionTypeAndIndex).Dilution);
        }
    }
}
