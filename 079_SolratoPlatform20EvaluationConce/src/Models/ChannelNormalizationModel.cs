/*
 * Holds one channel-normalization entity with its points, which must all come from a single run
 * and cycle. It derives per-flow-channel scaling factors from the Before signals of the included
 * points. The constructor pins RunNumber, CycleNumber and CumulativeCycleNumber from the points,
 * and AddTo hands the entity to a collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    public class ChannelNormalizationModel
    {
        private readonly ChannelNormalizationEntity _channelNormalizationEntity;

        public IReadOnlyCollection<PointModel> IncludedAndExcludedChannelNormalizationPoints { get; }

        public IReadOnlyCollection<PointModel> IncludedChannelNormalizationPoints
        {
            get { return IncludedAndExcludedChannelNormalizationPoints.Where(p => p.Included).ToList(); }
        }

        public int RunNumber { get; }
        public short CycleNumber { get; }
        public int CumulativeCycleNumber { get; }

        public ChannelNormalizationModel(ChannelNormalizationEntity channelNormalizationEntity, IReadOnlyCollection<PointModel> includedAndExcludedChannelNormalizationPoints)
        {
            _channelNormalizationEntity = channelNormalizationEntity;
            IncludedAndExcludedChannelNormalizationPoints = includedAndExcludedChannelNormalizationPoints;

            // Distinct then Single throws unless every point shares the value, and it also throws
            // on an empty collection.
            RunNumber =
                includedAndExcludedChannelNormalizationPoints.Select(p => p.RunNumber).Distinct().Single();

            CycleNumber =
                includedAndExcludedChannelNormalizationPoints.Select(p => p.CycleNumber).Distinct().Single();

            CumulativeCycleNumber =
                includedAndExcludedChannelNormalizationPoints.Select(p => p.CumulativeCycleNumber).Distinct().Single();
        }

        public void AddTo(ICollection<ChannelNormalizationEntity> channelNormalizations)
        {
            channelNormalizations.Add(_channelNormalizationEntity);
        }

        public static ChannelNormalizationEntity CreateDefaultEntity()
        {
            return new ChannelNormalizationEntity
            {
                ChannelNormalizationPoints = new List<PointEntity>()
            };
        }

        public double? CalculateChannelNormalizationFactor(IEnumerable<short> flowChannels, short flowChannel)
        {
            // Restricts the included points to the requested flow channels; with none left there
            // is nothing to average.
            var points = IncludedChannelNormalizationPoints.Where(p => flowChannels.Contains(p.FlowChannel)).ToArray();

            if (!points.Any())
            {
                return null;
            }

            // Average over nullable values skips points without a measured value and yields null
            // when all are missing, which makes the result null.
            var averageSignal = points.Average(p => p.GetMeasuredValue(ChannelNormalizationMode.Before));
            // SingleOrDefault throws if two selected points share the target channel, and gives
            // null when the target channel is absent.
            var flowChannelSignal = points.SingleOrDefault(p => Equals(p.FlowChannel, flowChannel))?.GetMeasuredValue(ChannelNormalizationMode.Before);

            if (!flowChannelSignal.HasValue || Math.Abs(flowChannelSignal.Value) < double.Epsilon)
            {
                return null;
            }

            // The factor is the group average over the target channel's signal: signals 4 and 6 on
            // channels 1 and 2 average to 5, so channel 2 gets 5 / 6 ≈ 0.83 and channel 1 gets
            // 1.25.
            return averageSignal / flowChannelSignal;
        }
    }
}
