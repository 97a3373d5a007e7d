/*
 * Groups antibodies into bins from pairwise blocking results. CreateBinGraph picks a
 * per-interaction extractor from the uncertain-handling option and collects the blocking pairs,
 * adding their reverses in unidirectional mode. It then builds a combiner that merges each forward
 * result with its reverse, optionally wrapped by StraightMapper to fill gaps. Every ordered pair
 * of input antibodies goes through that combiner, and each result other than NoData becomes an
 * edge in a BinGraph; GetBins on that graph gives what Bin returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning
{
    internal class OptimizedEpitopeBinnerMk2 : IBinningAlgorithm
    {
        /// <summary>
        /// Reduces one interaction, possibly null, to a blocking response. Each shown
        /// implementation returns NoData for null.
        /// </summary>
        public delegate EpitopeBinningBlockResponse InteractionBlockingExtractor(Interaction interaction);

        /// <summary>
        /// Merges a forward interaction with its reverse, which may be null, into the single
        /// response used for that ordered pair.
        /// </summary>
        public delegate EpitopeBinningBlockResponse InteractionBlockingTypeMapper(Interaction interaction, Interaction reversed);

        public OptimizedEpitopeBinnerMk2(IEpitopeBinningParameters parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }
            Parameters = parameters;
        }

        public IEpitopeBinningParameters Parameters { get; }

        public GroupingCollection<AntibodyIdentifier> Bin(IEnumerable<AntibodyData> antibodies, IEnumerable<Interaction> interactions)
        {
            return CreateBinGraph(antibodies, interactions).GetBins();
        }

        public InteractionBlockingExtractor BlockingPredicate
        {
            get
            {
                // The dictionary indexer throws KeyNotFoundException when BlockingDefinition is
                // not one of the three registered options.
                return InteractionIsBlockingPredicates[Parameters.BlockingDefinition];
            }
        }

        public BinGraph CreateBinGraph(IEnumerable<AntibodyData> antibodies, IEnumerable<Interaction> interactions)
        {
            InteractionBlockingExtractor blockingPredicate = BlockingPredicate;
            // Only interactions the chosen extractor rates Blocking are kept, so under the
            // Blocking option an Uncertain result counts here too.
            List<InteractionIdentifier> blockingInteractions = interactions.Where((Interaction i) => blockingPredicate(i) == EpitopeBinningBlockResponse.Blocking).Select((Interaction i) => i.InteractionIdentifier).ToList();
            if (Parameters.BinAcceptance == EpitopeBinningBinAcceptanceCriteria.Unidirectional)
            {
                // Each blocking pair's reverse is added, so an A-B block also puts B in the first
                // set and A in the second. The list is copied before AddRange so it is not
                // enumerated while it grows.
                blockingInteractions.AddRange((from i in blockingInteractions.ToList()
                                               select i.Reversed).ToList());
            }

            // These two sets are what StraightMapper checks when deciding whether a missing pair
            // is filled in.
            HashSet<AntibodyIdentifier> firstAntibodies = (from i in blockingInteractions
                                                           select i.First).Distinct().ToHashSet();
            HashSet<AntibodyIdentifier> secondAntibodies = (from i in blockingInteractions
                                                            select i.Second).Distinct().ToHashSet();
            InteractionBlockingTypeMapper binningPredicate = (Parameters.BinAcceptance == EpitopeBinningBinAcceptanceCriteria.Bidirectional) ? BidirectionalBinningPredicate(blockingPredicate) : UnidirectionalBinningPredicate2(blockingPredicate);
            // The combiner is wrapped only under FillOutMissingDataAsSymmetric. Otherwise a pair
            // without data stays NoData and gets no edge.
            InteractionBlockingTypeMapper interactionMapper = (Parameters.AsymmetricHandling == EpitopeBinningMissingDataHandling.FillOutMissingDataAsSymmetric) ? StraightMapper(binningPredicate, firstAntibodies, secondAntibodies) : binningPredicate;
            Dictionary<InteractionIdentifier, Interaction> interactionsById = new Dictionary<InteractionIdentifier, Interaction>();
            foreach (Interaction interaction in interactions)
            {
                // When identifiers repeat, the first interaction seen is kept and later ones are
                // ignored, so Add never throws on a duplicate.
                if (!interactionsById.ContainsKey(interaction.InteractionIdentifier))
                {
                    interactionsById.Add(interaction.InteractionIdentifier, interaction);
                }
            }

            List<AntibodyIdentifier> antibodyIds = (from ab in antibodies
                                                    select ab.Antibody).ToList();
            BinGraph binGraph = new BinGraph(antibodyIds);
            foreach (InteractionIdentifier blockingInteraction in blockingInteractions)
            {
                binGraph.AddAsInteraction(blockingInteraction.First);
                binGraph.AddAsInteraction(blockingInteraction.Second);
            }

            // The nested loop visits n×n ordered pairs. For example, 10 antibodies give 100
            // combiner calls, ten of them an antibody against itself, where the forward and
            // reverse lookups hit the same key.
            foreach (AntibodyIdentifier first in antibodyIds)
            {
                foreach (AntibodyIdentifier second in antibodyIds)
                {
                    InteractionIdentifier key = new InteractionIdentifier(first, second);
                    if (!interactionsById.TryGetValue(key, out var forward))
                    {
                        // A missing forward pair is replaced by a NoData interaction, so the
                        // combiner always gets a non-null first argument. The reverse, by
                        // contrast, stays null when absent.
                        forward = new Interaction(new InteractionIdentifier(first, second), EpitopeBinningBlockResponse.NoData, null);
                    }

                    interactionsById.TryGetValue(new InteractionIdentifier(second, first), out var reversed);
                    EpitopeBinningBlockResponse response = interactionMapper(forward, reversed);
                    if (response != EpitopeBinningBlockResponse.NoData)
                    {
                        // Blocking, NonBlocking and any other result except NoData becomes an edge
                        // carrying that response.
                        binGraph.AddInteraction(first, second, response);
                    }
                }
            }

            return binGraph;
        }

        public static EpitopeBinningBlockResponse IdentityBlockingMapper(Interaction interaction)
        {
            return interaction?.Blocking ?? EpitopeBinningBlockResponse.NoData;
        }

        public static EpitopeBinningBlockResponse UncertainTreatedAsBlocking(Interaction interaction)
        {
            if (interaction == null)
            {
                return EpitopeBinningBlockResponse.NoData;
            }

            if (interaction.Blocking != EpitopeBinningBlockResponse.Uncertain)
            {
                return interaction.Blocking;
            }

            return EpitopeBinningBlockResponse.Blocking;
        }

        public static EpitopeBinningBlockResponse UncertainTreatedAsNonBlocking(Interaction interaction)
        {
            if (interaction == null)
            {
                return EpitopeBinningBlockResponse.NoData;
            }

            if (interaction.Blocking != EpitopeBinningBlockResponse.Uncertain)
            {
                return interaction.Blocking;
            }

            return EpitopeBinningBlockResponse.NonBlocking;
        }

        /// <summary>
        /// Forward data wins whenever it is not NoData. With forward NoData the reverse decides:
        /// Blocking stays Blocking, NoData stays NoData, and any other reverse value, Uncertain
        /// included, becomes NonBlocking.
        /// </summary>
        public static InteractionBlockingTypeMapper BidirectionalBinningPredicate(InteractionBlockingExtractor blockingPredicate)
        {
            return delegate (Interaction interaction, Interaction reverse)
            {
                EpitopeBinningBlockResponse response = blockingPredicate(interaction);
                EpitopeBinningBlockResponse reverseResponse = blockingPredicate(reverse);
                if (response != EpitopeBinningBlockResponse.NoData)
                {
                    return response;
                }

                if (reverseResponse == EpitopeBinningBlockResponse.NoData)
                {
                    return response;
                }

                if (reverseResponse == EpitopeBinningBlockResponse.Blocking)
                {
                    return reverseResponse;
                }

                return EpitopeBinningBlockResponse.NonBlocking;
            };
        }

        /// <summary>
        /// Trace: a NoData reverse gives the forward value, and a NoData forward gives NoData. A
        /// Blocking reverse gives Blocking only if the forward is Blocking too, else NoData, so
        /// forward NonBlocking with reverse Blocking leaves no edge. Otherwise the forward value
        /// stands, so forward Blocking with reverse NonBlocking stays Blocking.
        /// </summary>
        public static InteractionBlockingTypeMapper UnidirectionalBinningPredicate2(InteractionBlockingExtractor blockingPredicate)
        {
            return delegate (Interaction interaction, Interaction reverse)
            {
                EpitopeBinningBlockResponse response = blockingPredicate(interaction);
                EpitopeBinningBlockResponse reverseResponse = blockingPredicate(reverse);
                if (reverseResponse == EpitopeBinningBlockResponse.NoData)
                {
                    return response;
                }

                if (response == EpitopeBinningBlockResponse.NoData)
                {
                    return response;
                }

                if (reverseResponse == EpitopeBinningBlockResponse.Blocking)
                {
                    if (response == EpitopeBinningBlockResponse.Blocking)
                    {
                        return reverseResponse;
                    }

                    return EpitopeBinningBlockResponse.NoData;
                }

                return response;
            };
        }

        /// <summary>
        /// Differs from the variant above when the forward is Blocking or NoData and the reverse
        /// has data. A non-Blocking reverse replaces the forward value (forward Blocking with
        /// reverse NonBlocking gives NonBlocking), and a Blocking reverse gives NoData. Other
        /// forward values pass through.
        /// </summary>
        public static InteractionBlockingTypeMapper UnidirectionalBinningPredicate(InteractionBlockingExtractor blockingPredicate)
        {
            return delegate (Interaction interaction, Interaction reverse)
            {
                EpitopeBinningBlockResponse response = blockingPredicate(interaction);
                EpitopeBinningBlockResponse reverseResponse = blockingPredicate(reverse);
                if (reverseResponse == EpitopeBinningBlockResponse.NoData)
                {
                    return response;
                }

                if (response == EpitopeBinningBlockResponse.Blocking || response == EpitopeBinningBlockResponse.NoData)
                {
                    if (reverseResponse != EpitopeBinningBlockResponse.Blocking)
                    {
                        return reverseResponse;
                    }

                    return EpitopeBinningBlockResponse.NoData;
                }

                return response;
            };
        }

        private static InteractionBlockingTypeMapper StraightMapper(InteractionBlockingTypeMapper blockingPredicate, ICollection<AntibodyIdentifier> P, ICollection<AntibodyIdentifier> S)
        {
            return delegate (Interaction interaction, Interaction reversedInteraction)
            {
                EpitopeBinningBlockResponse response = blockingPredicate(interaction, reversedInteraction);
                // A pair the wrapped combiner leaves as NoData becomes Blocking only when its
                // first antibody is not in P and its second is not in S. CreateBinGraph passes the
                // first-antibody and second-antibody sets of the blocking pairs as P and S. Any
                // other such pair stays NoData.
                return (response != EpitopeBinningBlockResponse.NoData) ? response : ((!P.Contains(interaction.First) && !S.Contains(interaction.Second)) ? EpitopeBinningBlockResponse.Blocking : EpitopeBinningBlockResponse.NoData);
            };
        }

        /// <summary>
        /// Maps each uncertain-handling option to its extractor. BlockingPredicate reads from this
        /// map, so a new option needs an entry here or lookups for it throw.
        /// </summary>
        private static IReadOnlyDictionary<EpitopeBinningTreatUncertainAsOption, InteractionBlockingExtractor> InteractionIsBlockingPredicates { get; } = new Dictionary<EpitopeBinningTreatUncertainAsOption, InteractionBlockingExtractor>
        {
        { EpitopeBinningTreatUncertainAsOption.Uncertain, IdentityBlockingMapper },
        { EpitopeBinningTreatUncertainAsOption.Blocking, UncertainTreatedAsBlocking },
        { EpitopeBinningTreatUncertainAsOption.NonBlocking, UncertainTreatedAsNonBlocking }
        };

    }
}
