/*
 * Filter section that groups curves by the concentrations of one non-dual injection, chosen by an
 * injection type and index. When the selected injection type is dual, every curve gets the
 * missing-injection key. Dual values are read instead by the A and B concentration sections in
 * this set. Otherwise the key pairs the injection's sub-injection concentrations with the curve's
 * concentration unit.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class ConcentrationFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public ConcentrationFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, curves)
        {
            string localName = EnumDisplayNames.ToDisplayName(InjectVariableType.Concentration);
            DisplayName = CreateDisplayName(localName);
        }

        public new static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return CreateDefaultCurveFilterSectionEntity(CurveFilterSectionType.ConcentrationFilterSection, injectionTypeAndIndex);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // The injection-type check runs first. For a dual selection, HasInjectionModel is
            // never consulted, and no curve gets a value key.
            if (injectionTypeAndIndex.InjectionType == InjectionDataModelType.Dual || !curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemConcentrationsKey.CreateMissingInjectionKey();
            }
            // The whole SubInjectionConcentrations sequence goes into the key, not a single
            // wrapped value as in the A and B sections.
            return new CurveFilterSectionItemConcentrationsKey(curve.Injections.GetInjectionModel(injectionTypeAndIndex).SubInjectionConcentrations, curve.ConcentrationUnit);
        }
    }
}
