using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.Immobilization.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

namespace Solrato.Platform20.Control.Immobilization.Services
{
    /// <summary>
    /// Scans a list of cycles for common settings and is able to merge equal parts of settings.
    /// </summary>
    public static class MergeCycleHandler
    {
        /// <summary>
        /// Checks all cycles and finds duplicate settings. 
        /// The duplicate settings are return sorted in a dictionary containing one example cycle as a key, 
        /// and its matches as a value.
        /// </summary>
        /// <param name="cycles">List containing cycles</param>
        /// <returns>
        /// Returns a dictionary containing found cycles to merge. 
        /// A key is an example cycle of its equal cycles, they could be merged into one cycle.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public static Dictionary<AssayStepImmobilization, List<AssayStepImmobilization>>
            CyclesPossibleToMerge(List<AssayStepImmobilization> cycles)
        {
            var mergeableCyclesDictionary = new Dictionary<AssayStepImmobilization, List<AssayStepImmobilization>>();
            var alreadyMergedCycles = new List<AssayStepImmobilization>();

            // Cycles are visited in NameIdentifier order, so the lowest-named cycle of each group
            // of equal settings becomes the key that is kept, and the later ones become its
            // matches.
            foreach (var cycle in cycles.OrderBy(x => x.NameIdentifier))
            {
                // A cycle already claimed as a key or as a match is skipped, so each cycle appears
                // at most once in the result and no match is ever also a key.
                if (!alreadyMergedCycles.Contains(cycle))
                {
                    // Cycles are compared by NameIdentifier rather than by reference, so a cycle
                    // sharing the key's NameIdentifier is never listed as its match.
                    var mergableCycles = cycles.Where(x => x.NameIdentifier != cycle.NameIdentifier &&
                                                           x.HaveSameSettings(cycle)).ToList();

                    // A cycle with no equal partner is left out, so an empty or null-free list
                    // without duplicates yields an empty dictionary.
                    if (mergableCycles.Count > 0)
                    {
                        alreadyMergedCycles.Add(cycle);
                        alreadyMergedCycles.AddRange(mergableCycles);
                        mergeableCyclesDictionary.Add(cycle, mergableCycles);
                    }
                }
            }

            return mergeableCyclesDictionary;
        }

        /// <summary>
        /// Returns a message containing information about the checked cycles that could be merged.
        /// </summary>
        /// <param name="cyclesMergeDictionary">A list of cycles to display.</param>
        /// <returns>A string containing information about the cycles that could be merged.</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public static StringBuilder MergeMessageBuilder(Dictionary<AssayStepImmobilization, List<AssayStepImmobilization>> cyclesMergeDictionary)
        {
            if (cyclesMergeDictionary == null)
            {
                throw new ArgumentNullException("cyclesMergeDictionary");
            }

            var message = new StringBuilder();

            foreach (var cycle in cyclesMergeDictionary.Keys)
            {
                // Each key heads a block that lists its matches and ends with a blank line; the
                // closing question is added even when the dictionary is empty.
                message.AppendLine("Cycle " + cycle.NameIdentifier.ToString() + " can be merged with:");

                foreach (var nameId in cyclesMergeDictionary[cycle])
                {
                    message.AppendLine("Cycle " + nameId.NameIdentifier.ToString());
                }
                message.AppendLine("");
            }
            message.AppendLine("Do you want to merge the cycles to save run time?");

            return message;
        }

        /// <summary>
        /// Merges cycles in the dictionary so there will not be duplicate settings.
        /// </summary>
        /// <param name="cyclesMergeDictionary">A dictionary containing cycles to merge.</param>
        /// <returns>A list of cycles to be removed from the method because the have been moved to another cycle.</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public static List<AssayStepImmobilization> MergeCycles(Dictionary<AssayStepImmobilization, List<AssayStepImmobilization>> cyclesMergeDictionary)
        {
            if (cyclesMergeDictionary == null)
            {
                throw new ArgumentNullException("cyclesMergeDictionary");
            }

            var cyclesToBeRemoved = new List<AssayStepImmobilization>();
            foreach (var cycleBlock in cyclesMergeDictionary.Keys)
            {
                // The kept cycle will carry channels taken from several cycles with possibly
                // different solutions, so one shared ligand can no longer apply to all channels.
                cycleBlock.SetSameLigandForAllChannels = false;
                foreach (var cycleToMerge in cyclesMergeDictionary[cycleBlock])
                {
                    // Only channels in use on the duplicate are copied across; channels unused
                    // there leave the kept cycle's setting as it was.
                    foreach (var channelselection in cycleToMerge.ChannelSelections.Where(x => x.IsChannelUsed).ToList()) // to.list() to we don't get a modified exception
                    {
                        // First throws if the kept cycle has no selection with this channel
                        // number, so both cycles must offer the same channel numbers.
                        cycleBlock.ChannelSelections.First(x => x.ChannelNumber == channelselection.ChannelNumber).IsChannelUsed = channelselection.IsChannelUsed;
                        var addChannelToCycleToMergeCycleDate = GetCommandChannelCycleData(cycleBlock, channelselection);
                        var cycleToMergeCycleData = GetCommandChannelCycleData(cycleToMerge, channelselection);

                        // The solution is copied only when both cycles have an injection command
                        // on this channel; otherwise the channel is marked used without taking a
                        // solution.
                        if (addChannelToCycleToMergeCycleDate != null && cycleToMergeCycleData != null)
                        {
                            addChannelToCycleToMergeCycleDate.SolutionName = cycleToMergeCycleData.SolutionName;
                            addChannelToCycleToMergeCycleDate.IsChannelUsed = true;
                            // Every command on this channel in the kept cycle is marked used, not
                            // just the injection whose solution was copied.
                            UpdateIsChannelUsedForAllCommandChannelCycleData(cycleBlock, addChannelToCycleToMergeCycleDate.ChannelNumber, true);
                        }
                    }

                    // Every listed match is returned for removal even if none of its channels were
                    // in use.
                    cyclesToBeRemoved.Add(cycleToMerge);
                }
            }

            return cyclesToBeRemoved;
        }

        public static void UpdateIsChannelUsedForAllCommandChannelCycleData(AssayStep assayStep, int channelNumber, bool isChannelUsed)
        {
            // Walks each cycle instance, each command in it, each position row and each channel,
            // keeping only the channels with the given number, so all position row types are
            // affected.
            var cyclesCommandChannelCycleData = (from cycle in assayStep.CycleRunCollection.CycleInstanceList
                                                 from command in cycle.CycleDataRow.TotalCommandCycleDataList()
                                                 select new
                                                 {
                                                     cycle,
                                                     command
                                                 } into c
                                                 from positionRow in c.command.PositionRows
                                                 from channel in positionRow.Channels
                                                 select new
                                                 {
                                                     c,
                                                     channel
                                                 } into c
                                                 where channelNumber == c.channel.ChannelNumber
                                                 select c.channel);

            foreach (var channel in cyclesCommandChannelCycleData)
            {
                channel.IsChannelUsed = isChannelUsed;
            }
        }

        /// <summary>
        /// Returns the first channel with the selection's number found in an injection position row
        /// of an injection command, or null when none exists.
        /// </summary>
        private static ICommandChannelCycleData GetCommandChannelCycleData(AssayStepImmobilization cycleKey, ChannelSelection channelselection)
        {
            return (from cycle in cycleKey.CycleRunCollection
                    from commandCycleData in cycle.CycleDataRow.TotalCommandCycleDataList()
                    where LigandCommand.Is(commandCycleData.Command, CommandType.Analyte)
                    from positionRow in commandCycleData.PositionRows
                    where positionRow.PositionRowType == PositionRowType.Injection
                    from channel in positionRow.Channels
                    select new
                    {
                        c = new
                        {
                            cycle,
                            commandCycleData,
                            positionRow
                        },
                        channel
                    } into c
                    where c.channel.ChannelNumber == channelselection.ChannelNumber
                    select c.channel).FirstOrDefault();
        }
    }
}
