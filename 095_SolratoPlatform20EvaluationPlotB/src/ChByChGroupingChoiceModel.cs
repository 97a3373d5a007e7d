/*
 * Groups curves by flow channel. A plot curve's key is its first curve's flow channel, or both
 * channels joined by ";" when it has a second curve. Any curve that is not a plot curve gets
 * "N/A". The static overloads let callers build the same key from a pair of curves without a plot
 * curve.
 */
using System.Globalization;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class ChByChGroupingChoiceModel : GroupingChoiceModel
    {
        public ChByChGroupingChoiceModel(GroupingChoiceEntity entity, IGroupingModelCallback groupingModelCallback)
            : base(entity, groupingModelCallback)
        {
        }


        /// <summary>
        /// Only the choice type is set; every other property keeps its default.
        /// </summary>
        public static GroupingChoiceEntity CreateDefaultEntity()
        {
            return new GroupingChoiceEntity
            {
                GroupingChoiceType = GroupingChoiceType.ChannelByChannelGroupingChoice
            };
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            // All non-plot curves get the same "N/A" key, so they fall into a single group.
            if (curve is PlotCurveModel plotCurveModel)

                return GetGroupingKey(plotCurveModel);

            else
                return "N/A";

        }

        /// <summary>
        /// Flow channels 2 and 4 give "2;4", and channel 2 alone gives "2". Invariant culture keeps
        /// the key the same under every locale. The primary curve must not be null.
        /// </summary>
        public static string GetGroupingKey(ICurveModel primaryCurve, ICurveModel secondaryCurve)
        {
            return secondaryCurve == null ?
                primaryCurve.CurveOrigin.FlowChannel.ToString(CultureInfo.InvariantCulture) :
                primaryCurve.CurveOrigin.FlowChannel.ToString(CultureInfo.InvariantCulture) + ";" +
                secondaryCurve.CurveOrigin.FlowChannel.ToString(CultureInfo.InvariantCulture);

        }

        public static string GetGroupingKey(PlotCurveModel curve)
        {
            return GetGroupingKey(curve.FirstCurve, curve.SecondCurve);
        }
    }
}
