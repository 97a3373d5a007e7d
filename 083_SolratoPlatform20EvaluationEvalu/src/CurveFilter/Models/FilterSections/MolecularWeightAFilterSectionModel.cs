/*
 * Groups curves by the molecular weight of the A part of one chosen injection. It gives nullable
 * float keys to the shared injection base class for creating items and filtering. The display name
 * is the injection text followed by the display name of the MolecularWeightA variable type in
 * parentheses.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class MolecularWeightAFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public MolecularWeightAFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves) : base(entity, curves)
        {
            var molecularWeightDisplayName = InjectVariableType.MolecularWeightA.ToDisplayName();
            DisplayName = this.CreateDisplayName(molecularWeightDisplayName);
        }
        
        public new static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return CreateDefaultCurveFilterSectionEntity(CurveFilterSectionType.MolecularWeightAFilterSection, injectionTypeAndIndex);
        }
        
        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                // All curves without the chosen injection share one float missing-injection key.
                return CurveFilterSectionItemFloatKey.CreateMissingInjectionKey();
            }

            // The as cast gives null when the injection model is not dual. Such curves then get a
            // key built from null rather than throwing.
            var dual = curve.Injections.GetInjectionModel(injectionTypeAndIndex) as IInjectionModelDual;
            return new CurveFilterSectionItemFloatKey(dual?.A.MolecularWeight);
        }
    }
}
