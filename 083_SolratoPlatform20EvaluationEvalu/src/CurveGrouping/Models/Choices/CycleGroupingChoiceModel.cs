/*
 * Groups curves by cycle number, giving short keys such as "Cy 5" and long keys such as "Cycle 5".
 * Both are built from one invariant-culture helper.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class CycleGroupingChoiceModel : GroupingChoiceModel
    {
        public CycleGroupingChoiceModel(GroupingChoiceEntity entity, IGroupingModelCallback groupingModelCallback) : base(entity,
            groupingModelCallback)
        {
        }

        public static GroupingChoiceEntity CreateDefaultEntity()
        {
            return new GroupingChoiceEntity {GroupingChoiceType = GroupingChoiceType.CycleGroupingChoice};
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            return curve != null ? "Cy " + CycleNameKey(curve.CurveOrigin.CycleNumber) : "N/A";
        }

        public override string GetLongGroupingKey(ICurveModel curve)
        {
            return curve != null ? "Cycle " + CycleNameKey(curve.CurveOrigin.CycleNumber) : "N/A";
        }

        /// <summary>
        /// Invariant formatting keeps the key text independent of the user's culture settings, so
        /// the same cycle number always produces the same text.
        /// </summary>
        private static string CycleNameKey(int cycleNumber)
        {
            return cycleNumber.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Numeric comparison keeps cycle 12 after cycle 3, an order that ordinal comparison of "Cy
        /// 12" and "Cy 3" would reverse. Both curves must be non-null.
        /// </summary>
        public override int CompareForSort(ICurveModel cm1, ICurveModel cm2)
        {
            return cm1.CurveOrigin.CycleNumber.CompareTo(cm2.CurveOrigin.CycleNumber);
        }
    }
}
