/*
 * Turns the solution of poly sub-injection E into a curve's grouping key, and builds this choice's
 * default entity. It reports E as NamedSubInjectionType, matching the member it reads; the
 * stateless class forwards its constructor arguments to InjectionGroupingChoiceModel, which
 * supplies GetInjectionModel and ConvertEmptyStrings.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.Poly
{
    using System;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    public class SolutionPolyEGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public SolutionPolyEGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Declares E, the same sub-injection whose Solution GetGroupingKey reads; change the two
        /// together.
        /// </summary>
        public override NamedSubInjectionType NamedSubInjectionType => NamedSubInjectionType.E;

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            // Static factory; the choice type is always ESolutionPoly, and the other values come
            // from the caller.
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.ESolutionPoly, injectionGroupingType);
        }

        public override string? GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            // If the model is missing or is not IInjectionModelPoly, the as-cast and ?. give null,
            // which ConvertEmptyStrings receives instead of an exception.
            return ConvertEmptyStrings((GetInjectionModel(curve) as IInjectionModelPoly)?.E.Solution);
        }
    }
}
