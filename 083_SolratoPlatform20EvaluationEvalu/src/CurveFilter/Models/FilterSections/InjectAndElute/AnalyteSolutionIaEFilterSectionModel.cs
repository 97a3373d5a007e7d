/*
 * Defines a curve filter section that groups curves by the analyte solution text of one
 * inject-and-elute injection. The injection is chosen by an injection type and index. The base
 * class receives the section entity and the curves. This class supplies the display name, a
 * default entity and the string key read from each curve.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections.InjectAndElute
{
    public class AnalyteSolutionIaEFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public AnalyteSolutionIaEFilterSectionModel(CurveFilterSectionEntity entity, 
            IEnumerable<ICurveModel> curves) : base(entity, curves)
        {
            var displayNameSection = EnumDisplayNames.ToDisplayName(InjectVariableType.AnalyteSolutionIaE);
            // DisplayName is set once the base constructor has run, using the display name of
            // AnalyteSolutionIaE.
            DisplayName = CreateDisplayName(displayNameSection);
        }

        public static InjectionInterfaceType InjectionInterfaceType => InjectionInterfaceType.InjectAndElute;

        public static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // Builds the entity directly from the section type, false and the injection's Entity,
            // without going through CreateDefaultCurveFilterSectionEntity.
            return new CurveFilterSectionEntity(CurveFilterSectionType.InjectAndElute_AnalyteSolution, false,
                injectionTypeAndIndex.Entity);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve,
            InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // An injection that exists but is not IInjectionModelInjectAndElute is handled like an
            // absent one, so a failed cast also gets the missing-injection key. The pattern
            // variable injectionModel is assigned only when both checks pass.
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex)
                || !(curve.Injections.GetInjectionModel(injectionTypeAndIndex) is IInjectionModelInjectAndElute injectionModel))
            {
                return CurveFilterSectionItemStringKey.CreateMissingInjectionKey();
            }
            return new CurveFilterSectionItemStringKey(injectionModel.AnalyteSolution);
        }
    }
}
