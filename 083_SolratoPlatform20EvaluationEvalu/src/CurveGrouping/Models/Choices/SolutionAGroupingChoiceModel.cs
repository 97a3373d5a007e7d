/*
 * Groups curves by the Solution text of sub-injection A of a dual injection.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class SolutionAGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public SolutionAGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Reports sub-injection A. The A half is actually picked in GetGroupingKey, because the
        /// base lookup ignores named sub-injections.
        /// </summary>
        public override NamedSubInjectionType NamedSubInjectionType => NamedSubInjectionType.A;

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.SolutionAGroupingChoice, injectionGroupingType);
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new System.ArgumentNullException(nameof(curve));
            }

            // Solution is already text, so it is passed on without ToString. Non-dual models, a
            // null Solution and an empty Solution all end up as N/A, so every curve without an A
            // solution falls into one group.
            return ConvertEmptyStrings((GetInjectionModel(curve) as IInjectionModelDual)?.A.Solution);
        }
    }
}
