/*
 * Produces a curve grouping key from the incubation time of its inject-and-elute injection, as
 * text, and builds the default entity for this choice. The constructor adds nothing beyond
 * forwarding its dependencies to InjectionGroupingChoiceModel, whose helpers look up the injection
 * and convert the key.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.InjectAndElute
{
    using System;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    internal sealed class IncubationTimeIaEGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public IncubationTimeIaEGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Fixes the choice type to IncubationTimeInjectAndElute; the other two entity values come
        /// straight from the arguments.
        /// </summary>
        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.IncubationTimeInjectAndElute, injectionGroupingType);
        }

        public override string? GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            // The key is IncubationTime's ToString text; if the model is absent or not
            // IInjectionModelInjectAndElute, ?. short-circuits and ConvertEmptyStrings gets null.
            return ConvertEmptyStrings((GetInjectionModel(curve) as IInjectionModelInjectAndElute)?.IncubationTime.ToString());
        }
    }
}
