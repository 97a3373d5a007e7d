/*
 * Groups curves by the analysis step name recorded in each curve's origin.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class AnalysisStepNameGroupingChoiceModel : GroupingChoiceModel
    {
        public AnalysisStepNameGroupingChoiceModel(GroupingChoiceEntity entity, IGroupingModelCallback groupingModelCallback)
            : base(entity, groupingModelCallback)
        {
        }

        public static GroupingChoiceEntity CreateDefaultEntity()
        {
            var entity = new GroupingChoiceEntity { GroupingChoiceType = GroupingChoiceType.AnalysisStepNameGroupingChoice };
            return entity;
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new System.ArgumentNullException(nameof(curve));
            }

            // The name is returned as is. This class derives from GroupingChoiceModel, not
            // InjectionGroupingChoiceModel, so there is no N/A substitution: a null or empty step
            // name becomes the key itself.
            return curve.CurveOrigin.AnalysisStepName;
        }
    }
}
