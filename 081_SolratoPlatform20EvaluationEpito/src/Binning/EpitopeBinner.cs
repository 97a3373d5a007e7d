namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning
{
    using Algorithms;
    using System.Linq;
    using System.Collections.Generic;
    using System;
    using Models;
    using System.Runtime.CompilerServices;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Builds a graph with an edge for each antibody pair that passes the chosen predicates, then
    /// turns its fully connected subgraphs into bins.
    /// </summary>
    public class EpitopeBinner : IBinningAlgorithm
    {
        /// <summary>
        /// Gets the default parameters for a binning algorithm.
        /// </summary>
        /// <value>The default parameters for the algorithm.</value>
        public static EpitopeBinningParameters DefaultParameters { get; } = new EpitopeBinningParameters(EpitopeBinningBinAcceptanceCriteria.Bidirectional, EpitopeBinningTreatUncertainAsOption.Uncertain, EpitopeBinningMissingDataHandling.FillOutMissingDataAsSymmetric);

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <value>The parameters.</value>
        public EpitopeBinningParameters Parameters { get; } = new EpitopeBinningParameters(DefaultParameters.BinAcceptance, DefaultParameters.BlockingDefinition, DefaultParameters.AsymmetricHandling);

        /// <summary>
        /// Maps each uncertain-handling option to its blocking test; any other option value throws
        /// KeyNotFoundException on lookup in Bin.
        /// </summary>
        private static IReadOnlyDictionary<EpitopeBinningTreatUncertainAsOption, InteractionPredicate> InteractionIsBlockingPredicates { get; }
        = new Dictionary<EpitopeBinningTreatUncertainAsOption, InteractionPredicate>
        {
            {EpitopeBinningTreatUncertainAsOption.Uncertain, StrictBlockingPredicate},
            {EpitopeBinningTreatUncertainAsOption.Blocking, LooseBlockingPredicate}
        };

        /// <summary>
        /// Bins the specified antibodies.
        /// </summary>
        /// <param name="antibodies">The antibodies.</param>
        /// <param name="interactions">The interactions, which are pairs of antibodies and whether or not they block each other.</param>
        /// <returns>The grouping produced by the algorithm.</returns>
        public GroupingCollection<AntibodyIdentifier> Bin(IEnumerable<AntibodyData> antibodies, IEnumerable<Interaction> interactions)
        {
            var blockingPredicate = InteractionIsBlockingPredicates[Parameters.BlockingDefinition];
            var validInteractions = interactions.Where(i => blockingPredicate(i)).ToList();

            // Antibodies with no blocking interaction under the current predicate; pairs that
            // involve them are never filled out from the opposite direction.
            var ignoredSymmetry = antibodies.Select(s => s.Antibody)
                                        .Except(
                                            validInteractions.Select(i => i.First)
                                                .Concat(validInteractions.Select(i => i.Second))
                                                .Distinct()).ToHashSet();

            var binningPredicate = Parameters.BinAcceptance == EpitopeBinningBinAcceptanceCriteria.Bidirectional ? BidirectionalBinningPredicate(blockingPredicate) : UnidirectionalBinningPredicate(blockingPredicate);
            // The missing-data predicate and the acceptance predicate are ORed, so a pair passes
            // if either holds. When filling out is off, the first one is always false and only the
            // acceptance test decides.
            var handlingPredicate = Parameters.AsymmetricHandling == EpitopeBinningMissingDataHandling.FillOutMissingDataAsSymmetric ? TreatMissingDataAsSymmetric(blockingPredicate, IgnoreSymmetry(ignoredSymmetry)) : new SymmetricInteractionPredicate(IgnoreMissingDataPredicate);

            var predicate = MergeSymmetricPredicates(handlingPredicate, binningPredicate);

            var antibodyIDs = antibodies.Select(ab => ab.Antibody).ToList();

            var graph = new Graph(antibodyIDs);
            var dict = new Dictionary<InteractionIdentifier, Interaction>();
            // When the same identifier appears more than once, the first interaction wins and
            // later ones are ignored.
            foreach (var interaction in interactions)
            {
                if (!dict.ContainsKey(interaction.InteractionIdentifier))
                {
                    dict.Add(interaction.InteractionIdentifier, interaction);
                }
            }
            // Every ordered pair is checked, including an antibody against itself and both (A, B)
            // and (B, A).
            foreach (var fabAb in antibodyIDs)
            {
                foreach (var blockingAb in antibodyIDs)
                {
                    var id = new InteractionIdentifier(fabAb, blockingAb);
                    if (!dict.TryGetValue(id, out var interactionData))
                    {
                        // A missing measurement in either direction is modelled as NoData so the
                        // predicates always receive two interactions.
                        interactionData = new Interaction(id, EpitopeBinningBlockResponse.NoData, null);
                    }
                    if (!dict.TryGetValue(id.Reversed, out var interactionDataReversed))
                    {
                        interactionDataReversed = new Interaction(id.Reversed, EpitopeBinningBlockResponse.NoData, null);
                    }
                    if (predicate(interactionData, interactionDataReversed)) graph.AddEdge(fabAb, blockingAb);
                }
            }

            // The edges are found first, then the fully connected subgraphs are converted into
            // chart bins.
            return BinFinder.CompleteBipartiteSubgraphsToNetworkChartBins(
                BinFinder.FindFullyConnectedSubgraphs(graph));
        }

        /// <summary>
        /// Merges two symmetric predicates together, using an 'or' condition.
        /// </summary>
        /// <param name="first">The first symmetric predicate.</param>
        /// <param name="second">The second symmetric predicate.</param>
        /// <returns>The given symmetric predicates, merged.</returns>
        public static SymmetricInteractionPredicate MergeSymmetricPredicates(SymmetricInteractionPredicate first, SymmetricInteractionPredicate second)
        {
            // Short-circuits, so the second predicate runs only when the first is false.
            return new SymmetricInteractionPredicate((interaction, reverse) => first(interaction, reverse) || second(interaction, reverse));
        }

        /// <summary>
        /// A predicate that acts upon pairs of symmetrical interaction data and checks that they should be 'forgotten' in consideration.
        /// </summary>
        /// <param name="interaction">The original interaction data.</param>
        /// <param name="reverse">The mirrored data.</param>
        /// <returns><c>true</c> if the provided interaction data should be treated as not existing otherwise <c>false</c>.</returns>
        public static bool IgnoreMissingDataPredicate(Interaction interaction, Interaction reverse) => false;

        /// <summary>
        /// A predicate that takes a pair of symmetrical interaction data and checks if they should be treated as symmetric and therefore binning, using the given blocking predicate to based on the non-missing interaction.
        /// </summary>
        /// <param name="blockingPredicate">The blocking predicate to be used when missing data is detected.</param>
        /// <param name="ignoreSymmetry">A predicate that checks if two pairs of interaction data should be ignored in the symmetry check.</param>
        /// <returns>A predicate that determines if the given pair of interaction data should be considered as bidirectional.</returns>
        public static SymmetricInteractionPredicate TreatMissingDataAsSymmetric(InteractionPredicate blockingPredicate, SymmetricInteractionPredicate ignoreSymmetry)
        {
            // Decides a pair from whichever direction has data. With exactly one direction
            // measured, that direction's blocking result decides. With neither measured, the pair
            // passes. With both measured it returns false and leaves the decision to the
            // acceptance predicate.
            return new SymmetricInteractionPredicate((interaction, reverse) =>
            {
                var shouldIgnore = ignoreSymmetry(interaction, reverse);
                if (!shouldIgnore)
                {
                    var oneHasData = interaction.Blocking != EpitopeBinningBlockResponse.NoData || reverse.Blocking != EpitopeBinningBlockResponse.NoData;
                    if (oneHasData)
                    {
                        var noReversedData = interaction.Blocking != EpitopeBinningBlockResponse.NoData && reverse.Blocking == EpitopeBinningBlockResponse.NoData;
                        if (noReversedData)
                        {
                            // Example: A→B Blocking and B→A NoData gives true; A→B Uncertain with
                            // the strict predicate gives false.
                            return blockingPredicate(interaction) ? true : false;
                        }
                        else
                        {
                            var noForwardData = interaction.Blocking == EpitopeBinningBlockResponse.NoData && reverse.Blocking != EpitopeBinningBlockResponse.NoData;
                            if (noForwardData)
                            {
                                return blockingPredicate(reverse) ? true : false;
                            }
                        }
                    }
                    else
                    {
                        // With both directions missing, the pair is treated as blocking.
                        // Antibodies with no blocking interaction at all are kept out of this case
                        // by the ignore set.
                        return true;
                    }
                }
                return false;
            });
        }

        /// <summary>
        /// A predicate that takes a HashSet of IDs and, if at least one ID is found in a pair of interaction data, forces it to evaluate to false.
        /// </summary>
        /// <param name="ignoredSymmetry">The HashSet to check pairs of interaction data against.</param>
        /// <returns>A predicate that nullifies evaluation if any ID in the given HashSet is found in a given pair of interaction data.</returns>
        public static SymmetricInteractionPredicate IgnoreSymmetry(HashSet<AntibodyIdentifier> ignoredSymmetry)
        {
            return new SymmetricInteractionPredicate((interaction, reverse) =>
            {
                // Only the first interaction's IDs are checked; the reverse holds the same two
                // antibodies swapped.
                return ignoredSymmetry.Contains(interaction.First) || ignoredSymmetry.Contains(interaction.Second);
            });
        }

        /// <summary>
        /// A predicate that acts upon pairs of symmetrical interaction data checking for bidirectional binning.
        /// </summary>
        /// <remarks>Only uses the first of the pair (since it is bidirectional by definition).</remarks>
        /// <returns>A predicate that determines if the given pair of interaction data is bidirectionally binning.</returns>
        public static SymmetricInteractionPredicate BidirectionalBinningPredicate(InteractionPredicate blockingPredicate)
        {
            // Only the forward direction is tested. The caller also visits the swapped ordered
            // pair, so both directions get tested.
            return new SymmetricInteractionPredicate((interaction, reverse) => blockingPredicate(interaction));
        }

        /// <summary>
        /// A predicate that acts upon pairs of symmetrical interaction data checking for unidirectional binning.
        /// </summary>
        /// <returns>A predicate that determines if the given pair of interaction data is unidirectionally binning.</returns>
        public static SymmetricInteractionPredicate UnidirectionalBinningPredicate(InteractionPredicate blockingPredicate)
        {
            // One blocking direction is enough, e.g. A→B Blocking with B→A NonBlocking passes.
            return new SymmetricInteractionPredicate((interaction, reverse) => blockingPredicate(interaction) || blockingPredicate(reverse));
        }

        /// <summary>
        /// A predicate that acts on various blockage states returned from a Solrato T200 run, treated in a 'strict' manner.
        /// </summary>
        /// <remarks>This predicate does not bin uncertain interactions.</remarks>
        /// <param name="interaction">The interaction to check against.</param>
        /// <returns>A value indicating whether a given interaction should be considered as blocked or not.</returns>
        public static bool StrictBlockingPredicate(Interaction interaction) => interaction.Blocking == EpitopeBinningBlockResponse.Blocking;

        /// <summary>
        /// A predicate that acts on various blockage states returned from a Solrato T200 run, treated in a 'loose' manner.
        /// </summary>
        /// <remarks>This predicate does bin uncertain interactions.</remarks>
        /// <param name="interaction">The interaction to check against.</param>
        /// <returns>A value indicating whether a given interaction should be considered as blocked or not.</returns>
        public static bool LooseBlockingPredicate(Interaction interaction) => interaction.Blocking == EpitopeBinningBlockResponse.Blocking || interaction.Blocking == EpitopeBinningBlockResponse.Uncertain;
    }
}
