using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding
{
    /// <summary>
    /// Describes channels and their cycles.
    /// </summary>
    public class BlankDefinitionCycleChannels
    {
        /// <summary>
        /// Holds all channels and their cycle lists.
        /// </summary>
        private List<BlankDefinitionCycles> ChannelList { get; set; }

        /// <summary>
        /// Stores the blank definitions by channel in the current call.
        /// </summary>
        private List<BlankDefinition> _channelsAtCycle;

        /// <param name="channelList"></param>
        public BlankDefinitionCycleChannels(List<BlankDefinitionCycles> channelList)
        {
            this.ChannelList = channelList;
        }

        /// <summary>
        /// The per-cycle list is stored in a field, so this method is not reentrant and the helpers
        /// below use the last call's list.
        /// </summary>
        public BlankDefinitionFinderResult FindBlankDefinition(int run, int channel, int cycle, BlankDefinitionKey blankDefinitionKey, BlankDefinitionSearchScope blankDefinitionSearchScope)
        {
            this._channelsAtCycle = this.GetChannelBlankDefinitionAtCycle(run, cycle, blankDefinitionKey);

            switch (blankDefinitionSearchScope)
            {
                // Preceding and Following fall back to the opposite direction when nothing lies in
                // the preferred one.
                case BlankDefinitionSearchScope.Preceding:
                    return this.FindPrecedingChannelBlankDefinition(channel);

                case BlankDefinitionSearchScope.Following:
                    return this.FindFollowingChannelBlankDefinition(channel);

                case BlankDefinitionSearchScope.Nearest:
                    return this.FindNearestChannelBlankDefinition(channel);

                case BlankDefinitionSearchScope.AverageOfNearest:
                    return this.FindTwoNearestChannelBlankDefinition(channel);

                default:
                    throw new ArgumentOutOfRangeException(nameof(blankDefinitionSearchScope));
            }
        }

        /// <summary>
        /// Gets all channel's blank definitions at the current cycle.
        /// </summary>
        /// <returns>Blank definitions by channel.</returns>
        private List<BlankDefinition> GetChannelBlankDefinitionAtCycle(int run, int cycle, BlankDefinitionKey blankDefinitionKey)
        {
            // The list holds one entry per channel, in channel-list order; entries may be null.
            var result = new List<BlankDefinition>(ChannelList.Count);

            result.AddRange(
                ChannelList.Select(cycleList => cycleList.GetBlankDefinitionAtCycle(run, cycle, blankDefinitionKey)));

            return result;
        }

        private BlankDefinitionFinderResult FindPrecedingChannelBlankDefinition(int channel)
        {
            return new BlankDefinitionFinderResult(
                FindPrecedingOnlyChannelBlankDefinition(channel, this._channelsAtCycle) ??
                FindFollowingOnlyChannelBlankDefinition(channel, this._channelsAtCycle));
        }

        private BlankDefinitionFinderResult FindFollowingChannelBlankDefinition(int channel)
        {
            return new BlankDefinitionFinderResult(
                FindFollowingOnlyChannelBlankDefinition(channel, this._channelsAtCycle) ??
                FindPrecedingOnlyChannelBlankDefinition(channel, this._channelsAtCycle));
        }

        private BlankDefinitionFinderResult FindNearestChannelBlankDefinition(int channel)
        {
            // Search for the preceding and the following channel blank definition.
            var precedingChannelBlank = FindPrecedingOnlyChannelBlankDefinition(channel, this._channelsAtCycle);
            var followingChannelBlank = FindFollowingOnlyChannelBlankDefinition(channel, this._channelsAtCycle);

            if (precedingChannelBlank != null && followingChannelBlank != null)
            {
                // Channels are numbered from 1, while list index i stands for channel i + 1.
                var distanceToPreceding = channel - precedingChannelBlank.Channel;
                var distanceToFollowing = followingChannelBlank.Channel - channel;

                // Take nearest channel with preference to preceding.
                return distanceToPreceding <= distanceToFollowing ?
                    new BlankDefinitionFinderResult(precedingChannelBlank) :
                    new BlankDefinitionFinderResult(followingChannelBlank);
            }

            return new BlankDefinitionFinderResult(precedingChannelBlank ?? followingChannelBlank);
        }

        private BlankDefinitionFinderResult FindTwoNearestChannelBlankDefinition(int channel)
        {
            // Search for next two-channel blank definition, preceding and following.
            var precedingChannelBlank = FindPrecedingOnlyChannelBlankDefinition(channel, this._channelsAtCycle);
            var followingChannelBlank = FindFollowingOnlyChannelBlankDefinition(channel, this._channelsAtCycle);

            // The two results can name the same channel, because the forward search starts at the
            // reference channel itself; in that case only one blank is used.
            if (precedingChannelBlank != null && followingChannelBlank != null && precedingChannelBlank.Channel != followingChannelBlank.Channel)
            {
                // Both blank curves available.
                return new BlankDefinitionFinderResult(precedingChannelBlank, followingChannelBlank);
            }

            return new BlankDefinitionFinderResult(precedingChannelBlank ?? followingChannelBlank);
        }

        /// <summary>
        /// Finds the preceding channel's blank definition.
        /// It counts backwards the channels to find a curve.
        /// </summary>
        /// <param name="channel">Reference channel.</param>
        /// <param name="channelsAtCycle">Blank definitions by channel.</param>
        /// <returns>Preceding or null.</returns>
        private static BlankDefinition FindPrecedingOnlyChannelBlankDefinition(int channel, List<BlankDefinition> channelsAtCycle)
        {
            BlankDefinition result = null;

            // Count down for channel to find preceding blank definition.
            for (int i = channel - 1; i >= 0; i--)
            {
                var blankDefinition = channelsAtCycle[i];
                if (blankDefinition != null && !blankDefinition.IsExcluded)
                {
                    result = blankDefinition;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the following channel's blank definition.
        /// Counts upwards channels, to find a curve.
        /// </summary>
        /// <param name="channel">Reference channel.</param>
        /// <param name="channelsAtCycle">Blank definitions by channel.</param>
        /// <returns>Following or null.</returns>
        private static BlankDefinition FindFollowingOnlyChannelBlankDefinition(int channel, List<BlankDefinition> channelsAtCycle)
        {
            BlankDefinition result = null;

            // count up for channel to find following curve
            for (int i = channel - 1; i < channelsAtCycle.Count; i++)
            {
                var blankDefinition = channelsAtCycle[i];
                if (blankDefinition != null && !blankDefinition.IsExcluded)
                {
                    result = blankDefinition;
                    break;
                }
            }

            return result;
        }
    }
}
