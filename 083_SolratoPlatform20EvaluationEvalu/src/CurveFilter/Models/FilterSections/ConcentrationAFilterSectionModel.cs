/*
 * Filter section that groups curves by the A-part concentration of one dual injection, chosen by
 * an injection type and index. Its display name comes from the ConcentrationA enum display name.
 * Each curve's key pairs a one-element concentration list with the curve's concentration unit.
 * Curves that lack the injection get the concentrations missing-injection key.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class ConcentrationAFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public ConcentrationAFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, curves)
        {
            string localName = EnumDisplayNames.ToDisplayName(InjectVariableType.ConcentrationA);
            DisplayName = CreateDisplayName(localName);
        }

        public new static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return CreateDefaultCurveFilterSectionEntity(CurveFilterSectionType.ConcentrationAFilterSection, injectionTypeAndIndex);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemConcentrationsKey.CreateMissingInjectionKey();
            }
            // If the injection is not IInjectionModelDual, the cast yields null, so the list holds
            // a single null rather than being empty. A dual injection whose A concentration is 2.5
            // gives the list {2.5}.
            IEnumerable<float?> concentrations = new[] { (curve.Injections.GetInjectionModel(injectionTypeAndIndex) as IInjectionModelDual)?.A.Concentration };
            // The curve's concentration unit goes into the key together with the number.
            return new CurveFilterSectionItemConcentrationsKey(concentrations, curve.ConcentrationUnit);
        }
    }
}
