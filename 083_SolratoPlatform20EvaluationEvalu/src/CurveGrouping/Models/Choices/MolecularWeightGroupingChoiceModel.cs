/*
 * Groups curves by the molecular weight of the assigned injection when that injection is an
 * IInjectionModelCommon.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class MolecularWeightGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public MolecularWeightGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.MolecularWeightGroupingChoice, injectionGroupingType);
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new System.ArgumentNullException(nameof(curve));
            }

            // In the shown choices a single MolecularWeight is read only from
            // IInjectionModelCommon. Dual models have a weight per half, which the A and B choices
            // read.
            if (GetInjectionModel(curve) is IInjectionModelCommon injectionModel)
            {
                return ConvertEmptyStrings(injectionModel.MolecularWeight.ToString());
            }

            // The contact-time choice keys such models as N/A, but here any other model, including
            // a null lookup result, throws. This choice should therefore only be configured for
            // injections that resolve to IInjectionModelCommon.
            throw new System.InvalidOperationException("Not handled injection grouping type.");
        }
    }
}
