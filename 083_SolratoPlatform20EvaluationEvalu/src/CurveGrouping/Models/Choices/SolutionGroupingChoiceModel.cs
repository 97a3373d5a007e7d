/*
 * Groups curves by the solution of the injection assigned to each curve, building on
 * InjectionGroupingChoiceModel, which supplies GetInjectionModel and ConvertEmptyStrings. Its
 * default entity also records whether the choice is included and which injection grouping type
 * applies.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class SolutionGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public SolutionGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections,
            IGroupingModelCallback groupingModelCallback) : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.SolutionGroupingChoice, injectionGroupingType);
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new System.ArgumentNullException(nameof(curve));
            }

            // If no injection model is found, the null-conditional call passes null into
            // ConvertEmptyStrings instead of throwing.
            return ConvertEmptyStrings(GetInjectionModel(curve)?.SolutionFromTypePattern());
        }
    }
}
