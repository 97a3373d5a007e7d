/*
 * Puts every curve into one group by returning the same constant key for each non-null curve.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class AllCurvesGroupingChoiceModel : GroupingChoiceModel
    {
        public AllCurvesGroupingChoiceModel(GroupingChoiceEntity entity, IGroupingModelCallback groupingModelCallback)
            : base(entity, groupingModelCallback)
        {
        }

        public static GroupingChoiceEntity CreateDefaultEntity()
        {
            // Only the choice type is set. This choice reads no injection, so unlike the
            // injection-based choices it takes no inclusion flag or injection grouping type.
            var entity = new GroupingChoiceEntity { GroupingChoiceType = GroupingChoiceType.AllCurvesGroupingChoice };
            return entity;
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new System.ArgumentNullException(nameof(curve));
            }

            return "All";
        }
    }
}
