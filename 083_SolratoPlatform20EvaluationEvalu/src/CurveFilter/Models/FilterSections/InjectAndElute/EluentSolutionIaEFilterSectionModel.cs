/*
 * Curve filter section for inject-and-elute injections that keys each curve by the eluent solution
 * of its injection at a given injection type and index. The constructor builds the display name
 * from the eluent variable's display text using the inherited CreateDisplayName. The static
 * InjectionInterfaceType ties the section to inject-and-elute injections. CreateDefaultEntity
 * creates a new entity of this section type bound to the given injection. The override supplies
 * each curve's key for that injection.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections.InjectAndElute
{
    internal sealed class EluentSolutionIaEFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public EluentSolutionIaEFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, curves)
        {
            string injectVariableName = EnumDisplayNames.ToDisplayName(InjectVariableType.EluentSolutionIaE);

            DisplayName = CreateDisplayName(injectVariableName);
        }

        public static InjectionInterfaceType InjectionInterfaceType => InjectionInterfaceType.InjectAndElute;

        public static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // The entity is tied to the injection's own entity, so the section follows that
            // specific injection type and index.
            return new CurveFilterSectionEntity(CurveFilterSectionType.EluentSolutionIaEFilterSection, false,
                injectionTypeAndIndex.Entity);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve,
            InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // A curve that has no injection at this type and index gets the missing-injection
            // string key instead of an eluent value.
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemStringKey.CreateMissingInjectionKey();
            }

            // If the injection model is not an inject-and-elute model, the cast yields null, and
            // the key is built from a null eluent solution.
            string? eluentSolution = (curve.Injections.GetInjectionModel(injectionTypeAndIndex) as IInjectionModelInjectAndElute)?.EluentSolution;

            return new CurveFilterSectionItemStringKey(eluentSolution);
        }
    }
}
