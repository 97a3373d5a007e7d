/*
 * Defines a curve filter section that groups curves by the deposition solution text of one
 * inject-and-elute injection, chosen by injection type and index. This class gives the display
 * name, the default entity and the string key for each curve. The base class, which receives the
 * entity and the curves, holds the remaining section logic.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections.InjectAndElute
{
    internal sealed class DepositionSolutionIaEFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public DepositionSolutionIaEFilterSectionModel(CurveFilterSectionEntity entity, 
            IEnumerable<ICurveModel> curves) : base(entity, curves)
        {
            var displayNameSection = EnumDisplayNames.ToDisplayName(InjectVariableType.DepositionSolutionIaE);
            DisplayName = CreateDisplayName(displayNameSection);
        }

        public static InjectionInterfaceType InjectionInterfaceType => InjectionInterfaceType.InjectAndElute;

        public static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // Creates the entity directly from the section type, false and the injection's Entity,
            // instead of calling CreateDefaultCurveFilterSectionEntity.
            return new CurveFilterSectionEntity(CurveFilterSectionType.InjectAndElute_DepositionSolution, false,
                injectionTypeAndIndex.Entity);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve,
            InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // Only a missing injection gets the missing-injection key. An injection of another
            // interface type passes this check and ends up as a string key holding null.
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemStringKey.CreateMissingInjectionKey();
            }
            var injectionModel = curve.Injections.GetInjectionModel(injectionTypeAndIndex);
            var ciaE = injectionModel as IInjectionModelInjectAndElute;
            // The ?. gives null when the cast above failed, so a model that is not
            // inject-and-elute raises no exception.
            return new CurveFilterSectionItemStringKey(ciaE?.DepositionSolution);
        }
    }
}
