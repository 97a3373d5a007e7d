/*
 * Groups curves by the flow rate of the assigned injection, as text.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class FlowRateGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public FlowRateGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.FlowRateGroupingChoice, injectionGroupingType);
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new System.ArgumentNullException(nameof(curve));
            }

            // FlowRate belongs to IInjectionModel itself, so every injection kind gets a key
            // without a cast. ToString is called with no culture argument, and an empty string
            // maps to N/A. The model returned by GetInjectionModel is dereferenced directly and
            // has to be non-null.
            return ConvertEmptyStrings(GetInjectionModel(curve).FlowRate.ToString());
        }
    }
}
