/*
 * Builds a curve's grouping key from the solution of sub-injection C in its poly injection, and
 * creates this choice's default entity. C is also reported as NamedSubInjectionType; the
 * constructor forwards all dependencies to InjectionGroupingChoiceModel, which supplies the lookup
 * and conversion helpers used by the key.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.Poly
{
    using System;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    public class SolutionPolyCGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public SolutionPolyCGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Reports C, the sub-injection whose Solution forms the key below; keep both pointing at
        /// the same one.
        /// </summary>
        public override NamedSubInjectionType NamedSubInjectionType => NamedSubInjectionType.C;

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            // Only CSolutionPoly is fixed; inclusion and grouping type are taken from the
            // arguments.
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.CSolutionPoly, injectionGroupingType);
        }

        public override string? GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            // When the injection model is missing or not IInjectionModelPoly, the as-cast and ?.
            // pass null into ConvertEmptyStrings instead of throwing.
            return ConvertEmptyStrings((GetInjectionModel(curve) as IInjectionModelPoly)?.C.Solution);
        }
    }
}
