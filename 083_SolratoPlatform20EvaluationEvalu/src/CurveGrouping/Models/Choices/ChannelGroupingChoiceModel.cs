/*
 * Groups curves by flow channel, producing a short key such as "Ch 3" and a long key such as
 * "Channel 3". Both keys are formatted with the invariant culture.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class ChannelGroupingChoiceModel : GroupingChoiceModel
    {
        public ChannelGroupingChoiceModel(GroupingChoiceEntity entity, IGroupingModelCallback groupingModelCallback)
            : base(entity, groupingModelCallback)
        {
        }

        public static GroupingChoiceEntity CreateDefaultEntity()
        {
            return new GroupingChoiceEntity {GroupingChoiceType = GroupingChoiceType.ChannelGroupingChoice};
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            // A null curve yields the placeholder key "N/A" rather than throwing.
            return curve != null ? "Ch " + curve.CurveOrigin.FlowChannel.ToString(CultureInfo.InvariantCulture) : "N/A";
        }

        public override string GetLongGroupingKey(ICurveModel curve)
        {
            return curve != null ? "Channel " + curve.CurveOrigin.FlowChannel.ToString(CultureInfo.InvariantCulture) : "N/A";
        }

        /// <summary>
        /// Compares channel numbers numerically, so channel 10 sorts after channel 2, whereas the
        /// base ordinal string comparison would put "Ch 10" before "Ch 2". Both curves must be
        /// non-null.
        /// </summary>
        public override int CompareForSort(ICurveModel cm1, ICurveModel cm2)
        {
            return cm1.CurveOrigin.FlowChannel.CompareTo(cm2.CurveOrigin.FlowChannel);
        }
    }
}
