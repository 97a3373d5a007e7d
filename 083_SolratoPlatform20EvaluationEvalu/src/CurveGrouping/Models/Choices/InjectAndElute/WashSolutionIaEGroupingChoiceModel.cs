/*
 * Keys curves by the wash solution of their inject-and-elute injection, and offers a static
 * factory for this choice's default entity. The class is stateless; its constructor passes entity,
 * assignable injections and callback unchanged to InjectionGroupingChoiceModel, which also
 * supplies the lookup and conversion helpers.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.InjectAndElute
{
    using System;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    internal sealed class WashSolutionIaEGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public WashSolutionIaEGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// The resulting entity always has choice type WashSolutionInjectAndElute, with the
        /// caller's inclusion flag and grouping type.
        /// </summary>
        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.WashSolutionInjectAndElute, injectionGroupingType);
        }

        public override string? GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            // The as-cast plus ?. turn a missing or differently typed injection model into a null
            // argument for ConvertEmptyStrings, so such curves do not throw.
            return ConvertEmptyStrings((GetInjectionModel(curve) as IInjectionModelInjectAndElute)?.WashSolution);
        }
    }
}
