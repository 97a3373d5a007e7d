/*
 * Groups curves by the dissociation time of the assigned injection.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class DissociationTimeGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public DissociationTimeGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.DissociationTimeGroupingChoice, injectionGroupingType);
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new System.ArgumentNullException(nameof(curve));
            }

            // DissociationTime is read directly from IInjectionModel, so no type check is needed
            // as in the Aba or contact-time choices. The value is printed by ToString with no
            // culture argument, and an empty result becomes N/A. The result of GetInjectionModel
            // is dereferenced directly, so it must be non-null.
            return ConvertEmptyStrings(GetInjectionModel(curve).DissociationTime.ToString());
        }
    }
}
