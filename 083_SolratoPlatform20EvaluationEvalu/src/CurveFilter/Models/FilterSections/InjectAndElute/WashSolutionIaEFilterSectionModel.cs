/*
 * Curve filter section for inject-and-elute injections that keys each curve by the wash solution
 * of its injection at a given injection type and index, using string keys. The constructor builds
 * the display name from the wash solution variable's display text. The static
 * InjectionInterfaceType ties the section to inject-and-elute injections. CreateDefaultEntity
 * creates a new entity of this section type bound to the injection.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections.InjectAndElute
{
    internal sealed class WashSolutionIaEFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public WashSolutionIaEFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, curves)
        {
            string injectVariableName = EnumDisplayNames.ToDisplayName(InjectVariableType.WashSolutionIaE);

            DisplayName = CreateDisplayName(injectVariableName);
        }

        public static InjectionInterfaceType InjectionInterfaceType => InjectionInterfaceType.InjectAndElute;

        public static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // The entity carries the injection's own entity, so the section stays bound to that
            // specific injection type and index.
            return new CurveFilterSectionEntity(CurveFilterSectionType.WashSolutionIaEFilterSection, false,
                injectionTypeAndIndex.Entity);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve,
            InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                // A curve that has no injection at this type and index gets the missing-injection
                // string key instead of a wash value.
                return CurveFilterSectionItemStringKey.CreateMissingInjectionKey();
            }

            // A model that is not inject-and-elute makes the cast null, so the key is built from a
            // null wash solution.
            string? washSolution = (curve.Injections.GetInjectionModel(injectionTypeAndIndex) as IInjectionModelInjectAndElute)?.WashSolution;

            return new CurveFilterSectionItemStringKey(washSolution);
        }
    }
}
