/*
 * Defines a curve filter section that groups curves by the molecular weight of member C of one
 * poly injection, chosen by injection type and index, and it uses float keys. The constructor sets
 * the display name, and CreateDefaultEntity goes through the base helper. The override reads
 * C.MolecularWeight from each curve's injection model.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections.Poly
{
    public class MolecularWeightPolyCFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public MolecularWeightPolyCFilterSectionModel(CurveFilterSectionEntity entity, 
            IEnumerable<ICurveModel> curves) : base(entity, curves)
        {
            var displayNameSection = EnumDisplayNames.ToDisplayName(InjectVariableType.MolecularWeightPolyC);
            DisplayName = CreateDisplayName(displayNameSection);
        }

        /// <summary>
        /// The property is static, so it can be read without an instance. It names the poly
        /// interface that the override casts to.
        /// </summary>
        public static InjectionInterfaceType InjectionInterfaceType => InjectionInterfaceType.Poly;

        public static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return CreateDefaultCurveFilterSectionEntity(CurveFilterSectionType.PolyC_MolecularWeight,
                injectionTypeAndIndex);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve,
            InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // With no injection at this type and index, the float missing-injection key is
            // returned, so every item of this section has a float key.
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemFloatKey.CreateMissingInjectionKey();
            }
            var injectionModelPoly = curve.Injections.GetInjectionModel(injectionTypeAndIndex) as IInjectionModelPoly;
            // The ?. short-circuits the whole chain, so a model that is not IInjectionModelPoly
            // gives a float key holding null, not the missing-injection key. Only the cast result
            // is checked for null, and C is read as it is.
            return new CurveFilterSectionItemFloatKey(injectionModelPoly?.C.MolecularWeight);
        }
    }
}
