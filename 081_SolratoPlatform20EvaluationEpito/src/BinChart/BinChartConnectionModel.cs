/*
 * Turns epitope binning interactions into chart links between bins. Create first folds each
 * blocking or uncertain interaction that crosses two bins into one accumulator per ordered bin
 * pair. It then visits each unordered pair once and compares the two directions. That comparison
 * decides between no link, a one-way arrow and a two-way link, and sets the weight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    /// <summary>
    /// A drawn link between two bin ids; a one-way link points from StartId to StopId.
    /// </summary>
    public class BinChartConnectionModel
    {
        public int StartId { get; }
        public int StopId { get; }
        public BinChartDirection Direction { get; internal set; }
        public BinChartWeight Weight { get; internal set; }

        public BinChartConnectionModel(int startId, int stopId, BinChartDirection direction, BinChartWeight weight)
        {
            StartId = startId;
            StopId = stopId;
            Direction = direction;
            Weight = weight;
        }
    }

    internal static class BinChartConnectionModelFactory
    {
        /// <summary>
        /// Only these two responses produce connections. Any other response has no entry, so its
        /// interaction is dropped.
        /// </summary>
        private static readonly IReadOnlyDictionary<EpitopeBinningBlockResponse, BinChartWeight> BlockWeightMap =
            new Dictionary<EpitopeBinningBlockResponse, BinChartWeight>
            {
                { EpitopeBinningBlockResponse.Uncertain,  BinChartWeight.Weak },
                { EpitopeBinningBlockResponse.Blocking,   BinChartWeight.Strong },
            };

        public static IReadOnlyCollection<BinChartConnectionModel> Create(EpitopeBinningResults results)
        {
            // This check also guards the Max call below, which would throw on an empty sequence.
            if (!results.AllAntibodyData.Any())
            {
                return new List<BinChartConnectionModel>();
            }

            Dictionary<BinChartConnectionKey, Con> connections = new Dictionary<BinChartConnectionKey, Con>();

            foreach (var interaction in results.Interactions)
            {
                AddInteractionConnectionIfNeeded(results, interaction, connections);
            }

            var connectionModels = new List<BinChartConnectionModel>();

            int maxBinId = results.AllAntibodyData.Max(ab => ab.BinId);

            // From half of the connections matrix to know if drawing an arrow or not.
            for (int binRow = 0; binRow <= maxBinId; binRow++)
            {
                // Starting at binRow + 1 visits each unordered pair once and skips the diagonal,
                // which never has entries because same-bin interactions are dropped.
                for (int binCol = binRow + 1; binCol <= maxBinId; binCol++)
                {
                    BinChartConnectionKey key = new BinChartConnectionKey(binRow, binCol);

                    if (!connections.TryGetValue(key, out var forwardCon))
                    {
                        forwardCon = Con.NoConnection;
                    }

                    if (!connections.TryGetValue(key.Reverse(), out var reverseCon))
                    {
                        reverseCon = Con.NoConnection;
                    }

                    // Con does not override Equals, so this is a reference test. It holds only
                    // when both lookups fell back to the shared NoConnection, meaning neither
                    // direction was seen.
                    if (Equals(forwardCon, reverseCon))
                    {
                        continue;
                    }

                    // A weak observation in either direction makes the link weak.
                    var weight = forwardCon.Weight == BinChartWeight.Weak ||
                                 reverseCon.Weight == BinChartWeight.Weak
                        ? BinChartWeight.Weak
                        : BinChartWeight.Strong;

                    var hasStrong = forwardCon.HasSeenStrong;

                    // The link is one-way when only one direction saw a blocking result or only
                    // one direction exists. Otherwise the link is two-way.
                    if (hasStrong != reverseCon.HasSeenStrong ||
                        Equals(forwardCon, Con.NoConnection) ||
                        Equals(reverseCon, Con.NoConnection))
                    {
                        // The arrow runs row to column when the forward side saw a blocking result
                        // or the reverse side is missing. Example: bin 0 blocking bin 2, plus bin
                        // 2 uncertain towards bin 0, gives a weak one-way arrow from 0 to 2.
                        if (hasStrong || Equals(reverseCon, Con.NoConnection))
                        {
                            connectionModels.Add(
                                new BinChartConnectionModel(binRow, binCol, BinChartDirection.OneWay, weight));
                        }
                        else
                        {
                            connectionModels.Add(
                                new BinChartConnectionModel(binCol, binRow, BinChartDirection.OneWay, weight));
                        }
                    }
                    else
                    {
                        connectionModels.Add(
                            new BinChartConnectionModel(binRow, binCol, BinChartDirection.TwoWay, weight));
                    }
                }
            }

            return connectionModels;
        }

        /// <summary>
        /// The ordered key keeps the direction. Interactions are ignored when their response is
        /// unmapped, when the results don't know either antibody, or when both antibodies are in
        /// one bin.
        /// </summary>
        private static void AddInteractionConnectionIfNeeded(
            EpitopeBinningResults results,
            Interaction interaction,
            Dictionary<BinChartConnectionKey, Con> connections)
        {
            if (!BlockWeightMap.TryGetValue(interaction.Blocking, out var weight))
            {
                return;
            }

            AntibodyData firstAb = results.GetAntibodyData(interaction.First);
            if (firstAb == null)
            {
                return;
            }

            AntibodyData secondAb = results.GetAntibodyData(interaction.Second);
            if (secondAb == null)
            {
                return;
            }


            int firstBinId = firstAb.BinId;
            int secondBinId = secondAb.BinId;

            if (firstBinId == secondBinId)
            {
                return;
            }


            BinChartConnectionKey key = new BinChartConnectionKey(firstBinId, secondBinId);

            if (!connections.TryGetValue(key, out Con con))
            {
                con = new Con();
                connections.Add(key, con);
            }

            con.SetWeight(weight);
        }

        /// <summary>
        /// Holds the observations for one ordered bin pair. The first uncertain result makes Weight
        /// Weak for good, and HasSeenStrong records any blocking result; one pair can carry both.
        /// </summary>
        private class Con
        {
            public Con()
            {
            }

            private Con(BinChartWeight weight, bool hasSeenStrong)
            {
                Weight = weight;
                HasSeenStrong = hasSeenStrong;
            }

            public BinChartWeight Weight { get; private set; }

            public bool HasSeenStrong { get; private set; }

            /// <summary>
            /// Shared value for a direction that has no entry. It is Strong so it never weakens a
            /// link, it is marked not seen strong, and Create compares it by reference.
            /// </summary>
            public static Con NoConnection { get; } = new Con(BinChartWeight.Strong, false);

            public void SetWeight(BinChartWeight weight)
            {
                if (weight == BinChartWeight.Weak)
                {
                    Weight = BinChartWeight.Weak;
                }
                else
                {
                    HasSeenStrong = true;
                }
            }
        }
    }
}
