/*
 * Keys curves by the solution of sub-injection A in their poly injection, and builds this choice's
 * default entity. It reports A as its NamedSubInjectionType, keeps no state of its own, and hands
 * the constructor's dependencies to InjectionGroupingChoiceModel, whose helpers perform the
 * injection lookup and key conversion.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.Poly
{
    using System;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    public class SolutionPolyAGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public SolutionPolyAGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// A is the sub-injection this choice reports, and the same one whose Solution is read in
        /// GetGroupingKey.
        /// </summary>
        public override NamedSubInjectionType NamedSubInjectionType => NamedSubInjectionType.A;

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            // The entity's choice type is always ASolutionPoly, with the caller's inclusion flag
            // and grouping type.
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.ASolutionPoly, injectionGroupingType);
        }

        public override string? GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            // A missing or non-poly injection model makes the as-cast and ?. produce null, passed
            // to ConvertEmptyStrings rather than thrown.
            return ConvertEmptyStrings((GetInjectionModel(curve) as IInjectionModelPoly)?.A.Solution);
        }
    }
}
