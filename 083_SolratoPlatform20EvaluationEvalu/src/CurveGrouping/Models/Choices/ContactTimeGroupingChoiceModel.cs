/*
 * Groups curves by the contact time of the assigned injection, keyed as text.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class ContactTimeGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public ContactTimeGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.ContactTimeGroupingChoice, injectionGroupingType);
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new System.ArgumentNullException(nameof(curve));
            }

            // The as-cast gives null for models that are not IInjectionModelCommon, and the
            // null-conditional then skips ContactTime. Such curves get N/A instead of throwing. A
            // contact time that prints as empty text also becomes N/A. No culture is passed to
            // ToString.
            return ConvertEmptyStrings((GetInjectionModel(curve) as IInjectionModelCommon)?.ContactTime.ToString());
        }
    }
}
