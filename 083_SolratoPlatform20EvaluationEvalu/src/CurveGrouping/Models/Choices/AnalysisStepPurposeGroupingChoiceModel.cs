/*
 * Groups curves by the analysis step purpose of their origin, using that value's ToString as the
 * key. CreateDefaultEntity supplies a new entity tagged with this choice type.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class AnalysisStepPurposeGroupingChoiceModel : GroupingChoiceModel
    {
        public AnalysisStepPurposeGroupingChoiceModel(GroupingChoiceEntity entity, IGroupingModelCallback groupingModelCallback) : base(entity,
            groupingModelCallback)
        {
        }

        public static GroupingChoiceEntity CreateDefaultEntity()
        {
            return new GroupingChoiceEntity {GroupingChoiceType = GroupingChoiceType.AnalysisStepPurposeGroupingChoice};
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            // Unlike the channel or cycle choices, a null curve throws here instead of yielding
            // the placeholder key.
            if (curve == null)
            {
                throw new System.ArgumentNullException(nameof(curve));
            }

            return curve.CurveOrigin.AnalysisStepPurpose.ToString();
        }
    }
}
