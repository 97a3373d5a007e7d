/*
 * Makes the text of an inject-and-elute injection's deposition volume the grouping key for a
 * curve, and supplies the default entity for this choice. The constructor keeps no state of its
 * own and forwards everything to InjectionGroupingChoiceModel, which provides the injection lookup
 * and the ConvertEmptyStrings step used for every key.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.InjectAndElute
{
    using System;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    internal sealed class DepositionVolumeIaEGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public DepositionVolumeIaEGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Static, so a default entity can exist before any model; only the choice type
        /// DepositionVolumeInjectAndElute is fixed.
        /// </summary>
        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.DepositionVolumeInjectAndElute, injectionGroupingType);
        }

        public override string? GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            // DepositionVolume becomes text through ToString; when the model is missing or not
            // IInjectionModelInjectAndElute, ?. skips that call and null reaches
            // ConvertEmptyStrings.
            return ConvertEmptyStrings((GetInjectionModel(curve) as IInjectionModelInjectAndElute)?.DepositionVolume.ToString());
        }
    }
}
