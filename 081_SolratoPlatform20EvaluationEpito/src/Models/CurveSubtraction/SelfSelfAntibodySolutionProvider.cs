/*
 * Builds one SelfSelfAntibodySolutions per curve, in input order, from two antibody names read off
 * each curve through the two injected curve point sources. Repeated name pairs are made distinct.
 * A dictionary keyed by the unsuffixed pair keeps a Counter for each pair, and every repeat after
 * the first gets a numbered suffix on both names.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction
{
    public sealed class SelfSelfAntibodySolutionProvider : ISelfSelfAntibodySolutionProvider
    {
        private readonly ICurvePointSource _firstAntibodySolutionSource;
        private readonly ICurvePointSource _secondAntibodySolutionSource;

        public SelfSelfAntibodySolutionProvider(ICurvePointSource firstAntibodySolutionSource, ICurvePointSource secondAntibodySolutionSource)
        {
            _firstAntibodySolutionSource = firstAntibodySolutionSource;
            _secondAntibodySolutionSource = secondAntibodySolutionSource;
        }

        public IReadOnlyList<SelfSelfAntibodySolutions> GetAntibodySolutions(IReadOnlyList<ICurveModel> curveList)
        {
            var selfSelfSolutionList = new SelfSelfAntibodySolutions[curveList.Count];
            var sequenceCounter = new Dictionary<InteractionIdentifier, Counter>();

            for (int i = 0; i < curveList.Count; i++)
            {
                var curve = curveList[i];

                // Both values are cast to string, so a source that returns any other type throws
                // InvalidCastException here.
                var interaction = new InteractionIdentifier(
                    new AntibodyIdentifier((string)_firstAntibodySolutionSource.ValueFor(curve)),
                    new AntibodyIdentifier((string)_secondAntibodySolutionSource.ValueFor(curve))
                );

                // The lookup uses the raw pair before any renaming, so the count follows how often
                // that exact pair has appeared.
                interaction = AppendNumberIfNecessary(sequenceCounter, interaction);

                selfSelfSolutionList[i] = new SelfSelfAntibodySolutions(interaction.First.Name, interaction.Second.Name, curve);
            }

            return selfSelfSolutionList;
        }

        /// <summary>
        /// Example: the pairs (A,B), (A,B), (A,B) come out as A/B, then A (2)/B (2), then A (3)/B
        /// (3); only the unsuffixed pair is ever stored as a key.
        /// </summary>
        private static InteractionIdentifier AppendNumberIfNecessary(IDictionary<InteractionIdentifier, Counter> interactionDictionary, InteractionIdentifier interaction)
        {
            if (interactionDictionary.TryGetValue(interaction, out var counter))
            {
                var numberSuffixValue = string.Format(CultureInfo.InvariantCulture, " ({0})", counter.Increment());
                var firstInteractionAntibody = new AntibodyIdentifier(interaction.First.Name + numberSuffixValue);
                var secondInteractionAntibody = new AntibodyIdentifier(interaction.Second.Name + numberSuffixValue);

                return new InteractionIdentifier(firstInteractionAntibody, secondInteractionAntibody);
            }
            else
            {
                interactionDictionary.Add(interaction, new Counter());
                return interaction;
            }
        }

        /// <summary>
        /// Starts at 1 because the first occurrence counts as number one, so the first Increment
        /// returns 2.
        /// </summary>
        private sealed class Counter
        {
            private int _count = 1;

            public int Increment() => ++_count;
        }
    }
}
