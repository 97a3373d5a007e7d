/*
 * Groups curves by the sensorgram type display name of their origin; CreateDefaultEntity builds an
 * entity tagged with this choice type.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class CurveTypeGroupingChoiceModel : GroupingChoiceModel
    {
        public CurveTypeGroupingChoiceModel(GroupingChoiceEntity entity, IGroupingModelCallback groupingModelCallback) : base(entity,
            groupingModelCallback)
        {
        }

        public static GroupingChoiceEntity CreateDefaultEntity()
        {
            return new GroupingChoiceEntity {GroupingChoiceType = GroupingChoiceType.CurveTypeGroupingChoice};
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            // Returns "N/A" for a null curve; sorting falls back to the base ordinal comparison of
            // these names.
            return curve != null ? curve.CurveOrigin.SensorgramTypeDisplayName : "N/A";
        }
    }
}
