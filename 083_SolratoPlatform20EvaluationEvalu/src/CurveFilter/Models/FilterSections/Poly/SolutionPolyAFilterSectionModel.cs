/*
 * Defines a curve filter section that groups curves by the solution text of member A of one poly
 * injection, chosen by injection type and index. The constructor sets the display name from
 * SolutionPolyA, and CreateDefaultEntity builds the entity directly. The override turns each curve
 * into a string key holding A.Solution.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections.Poly
{
    public class SolutionPolyAFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public SolutionPolyAFilterSectionModel(CurveFilterSectionEntity entity, 
            IEnumerable<ICurveModel> curves) : base(entity, curves)
        {
            var displayNameSection = EnumDisplayNames.ToDisplayName(InjectVariableType.SolutionPolyA);
            DisplayName = CreateDisplayName(displayNameSection);
        }
        
        public static InjectionInterfaceType InjectionInterfaceType => InjectionInterfaceType.Poly;

        public static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // Builds the entity directly from the section type, false and the injection's Entity,
            // without going through CreateDefaultCurveFilterSectionEntity.
            return new CurveFilterSectionEntity(CurveFilterSectionType.PolyA_Solution, false, injectionTypeAndIndex.Entity);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve,
            InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // Only a missing injection gets the string missing-injection key. A present injection
            // of another type passes this check.
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemStringKey.CreateMissingInjectionKey();
            }
            var injectionModelPoly = curve.Injections.GetInjectionModel(injectionTypeAndIndex) as IInjectionModelPoly;
            // For a model that is not IInjectionModelPoly, the ?. makes the key hold null instead
            // of throwing. A is read without its own null check.
            return new CurveFilterSectionItemStringKey(injectionModelPoly?.A.Solution);
        }
    }
}
