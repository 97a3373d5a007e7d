/*
 * Holds one epitope binning result set: the antibodies in input order, their pairwise
 * interactions, and the bins that group antibody identifiers. The constructor builds everything at
 * once and the class offers no members that change it afterwards. It indexes antibodies by
 * identifier, keeps the first interaction seen for each ordered pair, gives each antibody a
 * one-based bin number when bins are present, and maps each interaction identifier to its curve
 * key. Lookups by pair or by curve key return placeholders or null for unknown input. Equality
 * compares antibodies and interactions but not bins.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    public class EpitopeBinningResults : IEquatable<EpitopeBinningResults>
    {
        /// <summary>
        /// Keeps the caller's antibody order, which AllAntibodyData, FullInteractionMatrix and the
        /// order-sensitive AntibodyDataMatch rely on.
        /// </summary>
        private readonly List<AntibodyData> _orderedAntibodyData;
        private readonly Dictionary<AntibodyIdentifier, AntibodyData> _antibodyData;
        private readonly Dictionary<InteractionIdentifier, Interaction> _interactions;
        /// <summary>
        /// Links each interaction identifier to its curve key so GetInteraction(IKey) can look up
        /// by key; it is filled only at the end of the constructor.
        /// </summary>
        private readonly TwoWayDictionary<InteractionIdentifier, IKey> _keyInteractionMap = new TwoWayDictionary<InteractionIdentifier, IKey>();

        public EpitopeBinningResults() : this(Enumerable.Empty<AntibodyData>(), Enumerable.Empty<Interaction>())
        { }

        public EpitopeBinningResults(IEnumerable<AntibodyData> antibodies, IEnumerable<Interaction> interactions) : this(antibodies, interactions, new GroupingCollection<AntibodyIdentifier>())
        { }

        public EpitopeBinningResults(IEnumerable<AntibodyData> antibodies, IEnumerable<Interaction> interactions, GroupingCollection<AntibodyIdentifier> bins)
        {
            if (antibodies == null)
            {
                throw new ArgumentNullException(nameof(antibodies));
            }

            _orderedAntibodyData = new List<AntibodyData>(antibodies);
            // ToDictionary throws on two antibodies with the same identifier, so identifiers are
            // unique and this dictionary has exactly as many entries as the ordered list.
            _antibodyData = antibodies.ToDictionary(a => a.Antibody);

            _interactions = new Dictionary<InteractionIdentifier, Interaction>();
            // Each interaction must name antibodies already indexed above, so this loop has to run
            // after the dictionary is built.
            foreach (Interaction interaction in interactions)
            {
                AddInteraction(interaction);
            }

            Bins = bins;
            // With an empty antibody list HasBinningResults is true even without bins, and the
            // rebuild below then produces empty collections.
            if (HasBinningResults)
            {
                var optimizedBins = Bins.Select(bin => bin.ToHashSet()).ToList();
                // The bin number is the position of the first bin containing the antibody plus
                // one: with bins {A,B} and {C}, A and B get 1 and C gets 2. An antibody that is in
                // no bin makes First throw InvalidOperationException.
                _orderedAntibodyData = new List<AntibodyData>(antibodies.Select(abd => abd.WithBinId(optimizedBins.IndexOf(optimizedBins.First(bin => bin.Contains(abd.Antibody))) + 1)));
                // Rebuilt so that lookups by identifier return the values produced by WithBinId
                // rather than the inputs.
                _antibodyData = _orderedAntibodyData.ToDictionary(abd => abd.Antibody);
            }

            foreach (Interaction interaction in interactions)
            {
                // Only the first interaction per identifier is mapped, matching AddInteraction,
                // which ignores later duplicates.
                if (!_keyInteractionMap.Contains(interaction.InteractionIdentifier))
                {
                    _keyInteractionMap.Add(interaction.InteractionIdentifier, interaction.CurveKey);
                }
            }
        }

        private void AddInteraction(Interaction interaction)
        {
            InteractionIdentifier id = interaction.InteractionIdentifier;
            // Both antibodies of the pair must already be known; otherwise construction fails with
            // ArgumentException.
            if (!_antibodyData.ContainsKey(id.First) || !_antibodyData.ContainsKey(id.Second))
            {
                throw new ArgumentException(Formatter.CurrentCulture($"Interaction {interaction} describes an interaction with at least one antibody missing."));
            }

            if (!_interactions.ContainsKey(id))
            {
                _interactions.Add(id, interaction);
            }
        }

        public Interaction GetInteraction(InteractionIdentifier id)
        {
            // A pair with no stored interaction yields a fresh NoData interaction with no curve
            // key; it is not stored, so repeated calls return new objects.
            return _interactions.TryGetValue(id, out Interaction interaction)
                ? interaction
                : new Interaction(id, EpitopeBinningBlockResponse.NoData, null);
        }

        public AntibodyData GetAntibodyData(AntibodyIdentifier id)
        {
            return _antibodyData.TryGetValue(id, out AntibodyData data) ? data : null;
        }

        public Interaction GetInteraction(IKey key)
        {
            // Reverse lookup from curve key to identifier; unknown keys give null, unlike the
            // identifier overload, which returns a placeholder.
            return _keyInteractionMap.TryGetValue(key, out InteractionIdentifier id) ? GetInteraction(id) : null;
        }

        public GroupingCollection<AntibodyIdentifier> Bins { get; }

        public IEnumerable<Interaction> Interactions => _interactions.Values;

        public IEnumerable<AntibodyData> AllAntibodyData => _orderedAntibodyData;

        /// <summary>
        /// Every ordered pair of antibodies in stored order, row by row, including each antibody
        /// paired with itself: three antibodies give nine interactions, with NoData placeholders
        /// for missing pairs. It is evaluated lazily on each enumeration.
        /// </summary>
        public IEnumerable<Interaction> FullInteractionMatrix
        {
            get
            {
                var abIds = AllAntibodyData.Select(ad => ad.Antibody).ToList();

                return abIds.SelectMany(first => abIds.Select(second => GetInteraction(new InteractionIdentifier(first, second))));
            }
        }

        public bool HasBinningResults => Bins.Any() || !AllAntibodyData.Any();

        /// <summary>
        /// Bins are not compared; two results with equal antibodies (including their bin numbers)
        /// and equal interactions count as equal.
        /// </summary>
        public bool Equals(EpitopeBinningResults other)
        {
            if (ReferenceEquals(this, other)) { return true; }

            if (!AntibodyDataMatch(other)) { return false; }
            if (!InteractionsMatch(other)) { return false; }

            return true;
        }

        public bool AntibodyDataMatch(EpitopeBinningResults other)
        {
            Dictionary<AntibodyIdentifier, AntibodyData>.KeyCollection abIds = _antibodyData.Keys;
            Dictionary<AntibodyIdentifier, AntibodyData>.KeyCollection otherIds = other._antibodyData.Keys;

            if (_antibodyData.Count != other._antibodyData.Count) { return false; }
            if (!abIds.All(other._antibodyData.ContainsKey) ||
                !otherIds.All(_antibodyData.ContainsKey))
            {
                return false;
            }

            // Compared position by position, so the same antibodies in another order do not match;
            // the equal counts checked above keep the index in range for both lists.
            for (var i = 0; i < _orderedAntibodyData.Count; i++)
            {
                if (!AntibodyData.Equals(_orderedAntibodyData[i], other._orderedAntibodyData[i])) { return false; }
            }

            return true;
        }

        public bool InteractionsMatch(EpitopeBinningResults other)
        {
            if (_interactions.Count != other._interactions.Count) { return false; }

            Dictionary<Models.InteractionIdentifier, Interaction>.KeyCollection interactionIds =
                _interactions.Keys;
            if (!interactionIds.All(k => other._interactions.ContainsKey(k))) { return false; }
            foreach (Models.InteractionIdentifier id in interactionIds)
            {
                // Interaction.Equals ignores Markers, so results that differ only in markers still
                // match.
                if (!Interaction.Equals(_interactions[id], other._interactions[id])) { return false; }
            }

            return true;
        }
    }
}
