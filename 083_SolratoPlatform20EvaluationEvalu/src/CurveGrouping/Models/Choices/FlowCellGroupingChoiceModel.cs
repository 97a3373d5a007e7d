/*
 * Groups curves by flow cell, read from the curve's origin instead of from any injection, so it
 * derives from the plain grouping choice and needs no assignable injections. It offers a short and
 * a long key form and a default entity that carries only the flow cell choice type.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class FlowCellGroupingChoiceModel : GroupingChoiceModel
    {
        public FlowCellGroupingChoiceModel(GroupingChoiceEntity entity, IGroupingModelCallback groupingModelCallback)
            : base(entity, groupingModelCallback)
        {
        }

        public static GroupingChoiceEntity CreateDefaultEntity()
        {
            return new GroupingChoiceEntity { GroupingChoiceType = GroupingChoiceType.FlowCellGroupingChoice };
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            // A null curve gives N/A instead of throwing, unlike the injection-based choices.
            // Example: a flow cell shown as 2 gives "Fc 2".
            return curve != null ? "Fc " + curve.CurveOrigin.FlowCell.ToDisplayName() : "N/A";
        }

        public override string GetLongGroupingKey(ICurveModel curve)
        {
            // Same value as the short key but with the full words; a flow cell shown as 2 gives
            // "Flow cell 2".
            return curve != null ? "Flow cell " + curve.CurveOrigin.FlowCell.ToDisplayName() : "N/A";
        }
    }
}
