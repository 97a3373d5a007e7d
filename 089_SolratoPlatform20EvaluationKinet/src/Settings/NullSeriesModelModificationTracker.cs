/*
 * Implements the series modification tracker as a no-op. Every Add and Remove call discards its
 * input, Clear does nothing, and the three collections stay empty, so code written against
 * ISeriesModelModificationTracker runs without recording anything.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// Null version of <see cref="SeriesModelModificationTracker"/>.
    /// Used for example when doing things from scripting (macros) where the user interface does not matter, i.e. no
    /// window update is required.
    /// </summary>
    public sealed class NullSeriesModelModificationTracker : ISeriesModelModificationTracker
    {
        /// <summary>
        /// One shared instance is enough because the object holds no state, and the private
        /// constructor prevents other instances.
        /// </summary>
        public static ISeriesModelModificationTracker Instance { get; } = new NullSeriesModelModificationTracker();

        /// <summary>
        /// These empty arrays are created once, so each read returns the same empty collection.
        /// </summary>
        public IReadOnlyCollection<SeriesModel> SeriesWithModifiedFits { get; } = Array.Empty<SeriesModel>();
        public IReadOnlyCollection<SeriesModel> SeriesToPotentiallyRefit { get; } = Array.Empty<SeriesModel>();
        public IReadOnlyCollection<SeriesModel> SeriesWithModifiedAcceptanceStates { get; } = Array.Empty<SeriesModel>();

        private NullSeriesModelModificationTracker() { }

        public void AddModifiedFit(SeriesModel seriesModel)
        {
        }

        public void AddModifiedFits(IEnumerable<SeriesModel> seriesModels)
        {
        }

        public void AddSeriesToPotentiallyRefit(SeriesModel seriesModel)
        {
        }

        public void AddModifiedAcceptanceState(SeriesModel seriesModel, AcceptanceState previousAcceptanceState)
        {
        }

        public void AddModifiedAcceptanceStates(IEnumerable<KeyValuePair<SeriesModel, AcceptanceState>> pairs)
        {
        }

        public bool TryGetAcceptanceState(SeriesModel seriesModel, out AcceptanceState acceptanceState)
        {
            // The out value must be assigned. The false return tells callers that no previous
            // state was recorded, so Undecided carries no meaning here.
            acceptanceState = AcceptanceState.Undecided;
            return false;
        }

        public void RemoveAcceptanceState(SeriesModel seriesModel)
        {
        }

        public void Clear()
        {
        }
    }
}
