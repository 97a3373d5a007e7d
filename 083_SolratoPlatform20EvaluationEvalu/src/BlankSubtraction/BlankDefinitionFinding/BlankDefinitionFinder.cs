using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding
{
    /// <summary>
    /// Holds one BlankDefinitionCycles per channel and routes each search either within one channel
    /// or across channels of a cycle.
    /// </summary>
    public class BlankDefinitionFinder
    {
        #region Properties

        #region ChannelList

        /// <summary>
        /// Sorted collection of BlankDefinition lists for each injection channel
        /// </summary>
        protected internal List<BlankDefinitionCycles> ChannelList
        {
            get { return _channelList; }
        }

        #endregion

        #region BlankDefinitionCycleChannels

        /// <summary>
        /// Cross-channel searches go through this object, which works on the same channel list as
        /// the within-channel searches.
        /// </summary>
        private BlankDefinitionCycleChannels BlankDefinitionCycleChannels { get; set; }

        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// Channels are numbered from 1, so channel n is stored at index n - 1.
        /// </summary>
        private readonly List<BlankDefinitionCycles> _channelList = new List<BlankDefinitionCycles>();

        #endregion

        #region Constructors

        /// <summary>
        /// Disables the default constructor.
        /// </summary>
        protected BlankDefinitionFinder()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BlankDefinitionFinder" /> class.
        /// </summary>
        /// <param name="numberOfChannels">The number of channels.</param>
        public BlankDefinitionFinder(int numberOfChannels)
        {
            // A count of zero or less leaves the list empty, and every channel lookup then throws.
            for (var i = 1; i <= numberOfChannels; i++)
            {
                ChannelList.Add(new BlankDefinitionCycles());
            }

            // Built after the list is filled, over the same list instance, so definitions added
            // later are visible to cross-channel searches too.
            this.BlankDefinitionCycleChannels = new BlankDefinitionCycleChannels(ChannelList);
        }

        #endregion

        #region Public Methods

        #region AddBlankDefinition

        /// <summary>
        /// Adds a BlankDefinition instance determined by the blankDefinition argument.
        /// </summary>
        /// <param name="blankDefinition"></param>
        public void AddBlankDefinition(BlankDefinition blankDefinition)
        {
            if (blankDefinition == null)
                throw new ArgumentNullException("blankDefinition");

            // Channel is 1-based; a channel of 0 or above the configured count makes the list
            // indexer throw ArgumentOutOfRangeException.
            ChannelList[blankDefinition.Channel - 1].AddCycle(blankDefinition);
        }

        #endregion

        #region Clear

        /// <summary>
        /// Clears the BlankDefinition instance
        /// </summary>
        public void Clear()
        {
            // Clears the stored definitions of each channel but keeps the channels themselves.
            foreach (var cycleList in ChannelList)
            {
                cycleList.Clear();
            }
        }

        #endregion

        #region FindBlankDefinition

        /// <summary>
        /// Attempts to find a BlankDefinition instance in the provided channel based on the constraints set by the input arguments.
        /// </summary>
        /// <param name="run"></param>
        /// <param name="channel"></param>
        /// <param name="cycle"></param>
        /// <param name="blankDefinitionKey"></param>
        /// <param name="blankDefinitionSearchDimension"></param>
        /// <param name="blankDefinitionSearchScope"></param>
        /// <returns>
        /// If a blank cycle can be found it will be stored in the Cycle return argument. Otherwise the Cyle argument will hold null.
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">blankDefinitionSearchDimension</exception>
        public virtual BlankDefinitionFinderResult FindBlankDefinition(int run,
                                                                       int channel,
                                                                       int cycle,
                                                                       BlankDefinitionKey blankDefinitionKey,
                                                                       BlankDefinitionSearchDimension blankDefinitionSearchDimension,
                                                                       BlankDefinitionSearchScope blankDefinitionSearchScope)
        {
            BlankDefinitionFinderResult blankDefinitionFinderResult;
            switch (blankDefinitionSearchDimension)
            {
                case BlankDefinitionSearchDimension.WithinChannel:
                    blankDefinitionFinderResult = FindBlankDefinitionWithinChannel(run, channel, cycle, blankDefinitionKey, blankDefinitionSearchScope);
                    break;
                case BlankDefinitionSearchDimension.WithinCycle:
                    blankDefinitionFinderResult = FindBlankDefinitionWithinCycle(run, channel, cycle, blankDefinitionKey, blankDefinitionSearchScope);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("blankDefinitionSearchDimension");
            }

            // Guarantees callers a non-null result even when the cross-channel search returns
            // null.
            return blankDefinitionFinderResult ?? new BlankDefinitionFinderResult();
        }

        #endregion

        #region FindBlankDefinitionWithinChannel

        /// <summary>
        /// Attempts to find a BlankDefinition instance in the provided channel based on the constraints set by the input arguments.
        /// </summary>
        /// <param name="run"></param>
        /// <param name="channel"></param>
        /// <param name="cycle"></param>
        /// <param name="blankDefinitionKey"></param>
        /// <param name="blankDefinitionSearchScope"></param>
        /// <returns>
        /// If a blank cycle can be found it will be stored in the Cylce return argument. Otherwise the Cyle argument will hold null.
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">channel</exception>
        protected BlankDefinitionFinderResult FindBlankDefinitionWithinChannel(int run,
                                                                               int channel,
                                                                               int cycle,
                                                                               BlankDefinitionKey blankDefinitionKey,
                                                                               BlankDefinitionSearchScope blankDefinitionSearchScope)
        {
            // Only the lower bound is checked here; a channel above the count fails at the list
            // indexer instead.
            if (channel < 1)
                throw new ArgumentOutOfRangeException("channel");

            return ChannelList[channel - 1].FindBlankDefinition(run, cycle, blankDefinitionKey, blankDefinitionSearchScope);
        }

        #endregion

        #region FindBlankDefinitionWithinCycle

        /// <summary>
        /// Attempts to find a BlankDefinition instance in all the channels based on the constraints set by the input arguments.
        /// </summary>
        /// <param name="run"></param>
        /// <param name="channel"></param>
        /// <param name="cycle"></param>
        /// <param name="blankDefinitionKey"></param>
        /// <param name="blankDefinitionSearchScope"></param>
        /// <returns>
        /// If a blank cycle can be found it will be stored in the Cycle return argument. Otherwise the Cyle argument will hold null.
        /// </returns>
        private BlankDefinitionFinderResult FindBlankDefinitionWithinCycle(int run,
                                                                           int channel,
                                                                           int cycle,
                                                                           BlankDefinitionKey blankDefinitionKey,
                                                                           BlankDefinitionSearchScope blankDefinitionSearchScope)
        {
            return this.BlankDefinitionCycleChannels.FindBlankDefinition(run, channel, cycle, blankDefinitionKey, blankDefinitionSearchScope);
        }

        #endregion

        #region FindAllBlankDefinitionsWithinChannel

        /// <summary>
        /// Attempts to find all BlankDefinition instances in the provided channel based on the constraints set by the input arguments.
        /// </summary>
        /// <param name="run"></param>
        /// <param name="channel"></param>
        /// <param name="blankDefinitionKey"></param>
        /// <returns>
        /// If a blank cycle can be found it will be stored in the Cycle return argument. Otherwise the Cyle argument will hold null.
        /// </returns>
        public BlankDefinitionFinderResult FindAllBlankDefinitionsWithinChannel(int run, int channel, BlankDefinitionKey blankDefinitionKey)
        {
            // Only the lower bound is checked here; a channel above the count fails at the list
            // indexer instead.
            if (channel < 1)
                throw new ArgumentOutOfRangeException("channel");

            return ChannelList[channel - 1].FindAllBlankDefinitions(run, blankDefinitionKey);
        }

        #endregion

        public bool HasSampleWithZeroConcentration()
        {
            return ChannelList.Any(cycleList => cycleList.HasSampleWithZeroConcentration());

        }

        #region NegativeControlSolutionAndConcentrationList

        /// <summary>
        /// Gets a list of the solutions of all negative control cycles.
        /// </summary>
        /// <returns></returns>
        public List<BlankDefinitionTypeKey> NegativeControlSolutionAndConcentrationList()
        {
            // Each channel already removes its own duplicates; this second Distinct removes pairs
            // repeated across channels.
            return this.ChannelList.SelectMany(cycleList => cycleList.NegativeControlSolutionAndConcentrationList())
                       .Select(cycle => new { cycle.Solution, cycle.Concentration })
                       .Distinct()
                       .Select(key => BlankDefinitionTypeKey.CreateNegativeControlKey(key.Solution, key.Concentration))
                       .ToList();
        }

        #endregion

        #region BlankControlSolutionList

        /// <summary>
        /// Gets a list of the solutions of all blank control cycles.
        /// </summary>
        /// <returns></returns>
        public List<BlankDefinitionTypeKey> BlankControlSolutionList()
        {
            var blankDefinitionTypeKeys = this.ChannelList.SelectMany(cycleList => cycleList.BlankControlList())
                                              .Select(cycle => new { cycle.Solution })
                                              .Distinct()
                                              .Select(key => BlankDefinitionTypeKey.CreateBlankControlKey(key.Solution))
                                              .ToList();

            // The entry that ignores the solution is offered only when at least one blank control
            // exists, and it is always last in the list.
            if (blankDefinitionTypeKeys.Any())
            {
                blankDefinitionTypeKeys.Add(BlankDefinitionTypeKey.CreateBlankControlIgnoreSolutionKey());
            }
            return blankDefinitionTypeKeys;
        }

        #endregion

        #endregion
    }
}
