/*
 * Turns the analyte solution of a curve's inject-and-elute injection into a grouping key, and
 * builds this choice's default entity. The class holds no state of its own: the constructor hands
 * all three dependencies unchanged to InjectionGroupingChoiceModel, whose GetInjectionModel and
 * ConvertEmptyStrings do the lookup and final conversion.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.InjectAndElute
{
    using System;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    public class AnalyteSolutionIaEGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public AnalyteSolutionIaEGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Only the choice type is fixed here; isIncluded and injectionGroupingType pass through
        /// exactly as given.
        /// </summary>
        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.AnalyteSolutionInjectAndElute, injectionGroupingType);
        }

        public override string? GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            // A missing model or one that is not IInjectionModelInjectAndElute makes the as-cast
            // and ?. yield null, which goes on to ConvertEmptyStrings instead of throwing.
            return ConvertEmptyStrings((GetInjectionModel(curve) as IInjectionModelInjectAndElute)?.AnalyteSolution);
        }
    }
}
