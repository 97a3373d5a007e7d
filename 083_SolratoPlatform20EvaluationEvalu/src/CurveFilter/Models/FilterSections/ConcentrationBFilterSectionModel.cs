/*
 * Filter section that groups curves by the B-part concentration of one dual injection, chosen by
 * an injection type and index. It mirrors the A-concentration section but reads B and takes its
 * display name from ConcentrationB. Each key pairs a one-element concentration list with the
 * curve's concentration unit. Curves that lack the injection get the concentrations
 * missing-injection key.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class ConcentrationBFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public ConcentrationBFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, curves)
        {
            string name = EnumDisplayNames.ToDisplayName(InjectVariableType.ConcentrationB);
            DisplayName = CreateDisplayName(name);
        }

        public new static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return CreateDefaultCurveFilterSectionEntity(CurveFilterSectionType.ConcentrationBFilterSection, injectionTypeAndIndex);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemConcentrationsKey.CreateMissingInjectionKey();
            }
            // A non-dual injection makes the cast null, which leaves one null entry in the list. A
            // dual injection whose B concentration is 10 gives the list {10}.
            IEnumerable<float?> concentrations = new[] { (curve.Injections.GetInjectionModel(injectionTypeAndIndex) as IInjectionModelDual)?.B.Concentration };
            // The key carries the curve's concentration unit alongside the value.
            return new CurveFilterSectionItemConcentrationsKey(concentrations, curve.ConcentrationUnit);
        }
    }
}
