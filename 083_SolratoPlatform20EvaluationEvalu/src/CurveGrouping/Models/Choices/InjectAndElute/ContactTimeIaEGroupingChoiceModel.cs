/*
 * Derives a curve's grouping key from the contact time of its inject-and-elute injection, rendered
 * as text, and builds the default entity for this choice. The constructor only forwards its
 * arguments to InjectionGroupingChoiceModel, so injection lookup and the final key conversion come
 * from that base class.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.InjectAndElute
{
    using System;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    internal sealed class ContactTimeIaEGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public ContactTimeIaEGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Static factory: the caller picks inclusion and grouping type, and the choice type is
        /// always ContactTimeInjectAndElute.
        /// </summary>
        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.ContactTimeInjectAndElute, injectionGroupingType);
        }

        public override string? GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            // The ?. chain stops before ToString, so a missing or non-inject-and-elute model
            // yields null rather than text; otherwise the key is ContactTime's ToString output.
            return ConvertEmptyStrings((GetInjectionModel(curve) as IInjectionModelInjectAndElute)?.ContactTime.ToString());
        }
    }
}
