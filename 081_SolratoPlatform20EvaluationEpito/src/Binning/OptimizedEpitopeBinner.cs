/*
 * Groups antibodies into bins from pairwise interaction results, configured by three parameter
 * choices. Bin first chooses how a single interaction's response is read. It then builds a pair
 * rule from that reader, one that sees both the forward and the reversed interaction, and may wrap
 * it in a rule that fills in missing data. Every ordered pair of antibodies, self pairs included,
 * runs through the built rule, and each non-NoData result becomes an edge in a BinGraph whose
 * GetBins yields the groups.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning
{
    internal class OptimizedEpitopeBinner : IBinningAlgorithm
    {
        /// <summary>
        /// Builds a new parameter object on every access: uncertain responses are read as they are,
        /// only the forward interaction is used, and missing data is filled in.
        /// </summary>
        public static EpitopeBinningParameters DefaultParameters =>
            new EpitopeBinningParameters(
                EpitopeBinningBinAcceptanceCriteria.Bidirectional, 
                EpitopeBinningTreatUncertainAsOption.Uncertain, 
                EpitopeBinningMissingDataHandling.FillOutMissingDataAsSymmetric);

        public delegate EpitopeBinningBlockResponse InteractionBlockingExtractor(Interaction interaction);

        public delegate EpitopeBinningBlockResponse InteractionBlockingTypeMapper(Interaction interaction, Interaction reversed);

        /// <summary>
        /// Only these two options have entries, so any other BlockingDefinition value makes the
        /// lookup in Bin throw KeyNotFoundException.
        /// </summary>
        private static IReadOnlyDictionary<EpitopeBinningTreatUncertainAsOption, InteractionBlockingExtractor> InteractionIsBlockingPredicates { get; } =
            new Dictionary<EpitopeBinningTreatUncertainAsOption, InteractionBlockingExtractor>
            {
                {EpitopeBinningTreatUncertainAsOption.Uncertain, IdentityBlockingMapper},
                {EpitopeBinningTreatUncertainAsOption.Blocking, UncertainTreatedAsBlocking},
            };

        public OptimizedEpitopeBinner(IEpitopeBinningParameters parameters)
        {
            this.Parameters = parameters;
        }        

        public IEpitopeBinningParameters Parameters { get; }

        public GroupingCollection<AntibodyIdentifier> Bin(IEnumerable<AntibodyData> antibodies, IEnumerable<Interaction> interactions)
        {
            var blockingPredicate = InteractionIsBlockingPredicates[this.Parameters.BlockingDefinition];

            // Keeps only interactions read as Blocking; this list is used only to find antibodies
            // that take part in no blocking result.
            var interactionList = 
                interactions.Where(i => blockingPredicate(i) == EpitopeBinningBlockResponse.Blocking).ToList();
            
            // With missing-data filling on, every pair that touches one of these antibodies is
            // forced to NonBlocking.
            var antsWithNoData = antibodies
                .Select(s => s.Antibody)
                .Except(interactionList.Select(i => i.First).Concat(interactionList.Select(i => i.Second)).Distinct())
                .ToHashSet();

            var binPredicate = Parameters.BinAcceptance == EpitopeBinningBinAcceptanceCriteria.Bidirectional ?
                BidirectionalBinningPredicate(blockingPredicate) :
                UnidirectionalBinningPredicate(blockingPredicate);

            var mapPredicate = this.Parameters.AsymmetricHandling == EpitopeBinningMissingDataHandling.FillOutMissingDataAsSymmetric ?
                TreatMissingDataAsSymmetric(binPredicate, IgnoreSymmetry(antsWithNoData)) :
                binPredicate;

            var allAntibodies = antibodies.Select(ab => ab.Antibody).ToList();
            var graph = new BinGraph(allAntibodies);

            // Deduplicates by identifier, keeping the first interaction seen for each ordered
            // pair.
            var interactionSet = new Dictionary<InteractionIdentifier, Interaction>();
            foreach (var interaction in interactions)
            {
                if (!interactionSet.ContainsKey(interaction.InteractionIdentifier))
                {
                    interactionSet.Add(interaction.InteractionIdentifier, interaction);
                }
            }

            // Visits every ordered pair, including first == second, so each unordered pair is
            // evaluated twice, once from each side.
            foreach (var first in allAntibodies)
            {
                foreach (var second in allAntibodies)
                {
                    var interactionId = new InteractionIdentifier(first, second);
                    var reverseId = new InteractionIdentifier(second, first);
                    if (!interactionSet.TryGetValue(interactionId, out var inter))
                    {
                        // A missing measurement is stood in for by a NoData interaction, so the
                        // pair rules always receive two interactions.
                        inter = new Interaction(interactionId, EpitopeBinningBlockResponse.NoData, null);
                    }
                    if (!interactionSet.TryGetValue(reverseId, out var reverse))
                    {
                        reverse = new Interaction(reverseId, EpitopeBinningBlockResponse.NoData, null);
                    }

                    var blockresult = mapPredicate(inter, reverse);
                    // NoData results add no edge; Blocking and every other result go to the graph.
                    if (blockresult != EpitopeBinningBlockResponse.NoData)
                    {
                        graph.AddInteraction(first, second, blockresult);
                    }

                    // Only a Blocking result also marks both antibodies in the graph.
                    if (blockresult == EpitopeBinningBlockResponse.Blocking)
                    {
                        graph.AddAsInteraction(first);
                        graph.AddAsInteraction(second);
                    }
                }
            }
            
            return graph.GetBins();
        }

        public static EpitopeBinningBlockResponse IdentityBlockingMapper(Interaction interaction) =>
            interaction.Blocking;

        /// <summary>
        /// An Uncertain response counts as Blocking; every other response passes through unchanged.
        /// </summary>
        public static EpitopeBinningBlockResponse UncertainTreatedAsBlocking(Interaction interaction) =>
            interaction.Blocking == EpitopeBinningBlockResponse.Uncertain
                ? EpitopeBinningBlockResponse.Blocking
                : interaction.Blocking;

        /// <summary>
        /// The ignore check runs first, so an antibody with no blocking data gets NonBlocking
        /// against every antibody. Otherwise, if both directions are NoData, the pair counts as
        /// Blocking. If only the forward one is NoData, the wrapped rule is called with the
        /// arguments swapped, so the reverse measurement stands in for the missing one.
        /// </summary>
        public static InteractionBlockingTypeMapper TreatMissingDataAsSymmetric(
            InteractionBlockingTypeMapper blockingPredicate,
            SymmetricInteractionPredicate ignoreSymmetry) =>
            (interaction, reverse) => ignoreSymmetry(interaction, reverse) switch
            {
                true => EpitopeBinningBlockResponse.NonBlocking,
                false => interaction.Blocking switch
                {
                    EpitopeBinningBlockResponse.NoData => reverse.Blocking switch
                    {
                        EpitopeBinningBlockResponse.NoData => EpitopeBinningBlockResponse.Blocking,
                        _ => blockingPredicate(reverse, interaction)
                    },
                    _ => blockingPredicate(interaction, reverse)
                }
            };

        /// <summary>
        /// Checks only the forward interaction's two antibodies, which are the same two as the
        /// reverse's.
        /// </summary>
        public static SymmetricInteractionPredicate IgnoreSymmetry(HashSet<AntibodyIdentifier> ignoredSymmetry) =>
            (interaction, reverse) =>
            {
                return ignoredSymmetry.Contains(interaction.First) || ignoredSymmetry.Contains(interaction.Second);
            };

        /// <summary>
        /// Ignores the reversed interaction and returns the forward response as read.
        /// </summary>
        public static InteractionBlockingTypeMapper BidirectionalBinningPredicate(
            InteractionBlockingExtractor blockingPredicate) =>
            (interaction, reverse) => blockingPredicate(interaction);

        /// <summary>
        /// A NoData reverse leaves the forward result. A NonBlocking or NoData forward result
        /// yields the reverse one, and otherwise the forward result wins. For example, forward
        /// NonBlocking with reverse Blocking gives Blocking, while forward Uncertain with reverse
        /// Blocking gives Uncertain.
        /// </summary>
        public static InteractionBlockingTypeMapper UnidirectionalBinningPredicate(
            InteractionBlockingExtractor blockingPredicate) =>
            (interaction, reverse) =>
            {
                var normal = blockingPredicate(interaction);
                var rev = blockingPredicate(reverse);

                if (rev == EpitopeBinningBlockResponse.NoData)
                {
                    return normal;
                }

                return normal == EpitopeBinningBlockResponse.NonBlocking ||
                       normal == EpitopeBinningBlockResponse.NoData
                    ? rev
                    : normal;
            };

    }
}
