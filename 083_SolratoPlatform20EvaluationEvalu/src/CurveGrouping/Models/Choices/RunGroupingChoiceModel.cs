/*
 * Groups curves by run number, producing keys like "Run 4" with invariant formatting;
 * CreateDefaultEntity tags a new entity with this choice type.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class RunGroupingChoiceModel : GroupingChoiceModel
    {
        public RunGroupingChoiceModel(GroupingChoiceEntity entity, IGroupingModelCallback groupingModelCallback) : base(entity, groupingModelCallback)
        {
        }

        public static GroupingChoiceEntity CreateDefaultEntity()
        {
            return new GroupingChoiceEntity {GroupingChoiceType = GroupingChoiceType.RunGroupingChoice};
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new System.ArgumentNullException(nameof(curve));
            }

            // Sorting uses the inherited ordinal string comparison, so "Run 10" is ordered before
            // "Run 9".
            return "Run " + curve.CurveOrigin.RunNumber.ToString(CultureInfo.InvariantCulture);
        }
    }
}
