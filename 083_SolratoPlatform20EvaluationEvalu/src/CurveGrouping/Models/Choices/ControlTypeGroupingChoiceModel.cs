/*
 * Groups curves by the control type taken from the assigned injection, using its display name as
 * the key.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class ControlTypeGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public ControlTypeGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.ControlTypeGroupingChoice, injectionGroupingType);
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new System.ArgumentNullException(nameof(curve));
            }

            // ControlTypeFromTypePatternOrNull gives a nullable value. When it has no value, the
            // curve is keyed N/A below.
            var controlType = GetInjectionModel(curve).ControlTypeFromTypePatternOrNull();

            if (controlType == null)
            {
                return ConvertEmptyStrings(null);
            }

            // The key is the display name, not the enum member name, so curves with the same
            // control type share one key. A display name that is empty also collapses to N/A.
            return ConvertEmptyStrings(EnumDisplayNames.ToDisplayName(controlType.Value));
        }
    }
}
