/*
 * Tracks series with modified fits, series that may need refitting, and series whose acceptance
 * state changed. Each changed series is stored with its previous state, which can be read back,
 * removed per series or cleared.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public interface ISeriesModelModificationTracker
    {
        IReadOnlyCollection<SeriesModel> SeriesWithModifiedFits { get; }

        IReadOnlyCollection<SeriesModel> SeriesToPotentiallyRefit { get; }

        IReadOnlyCollection<SeriesModel> SeriesWithModifiedAcceptanceStates { get; }

        void AddModifiedFit(SeriesModel seriesModel);

        void AddModifiedFits(IEnumerable<SeriesModel> seriesModels);

        void AddSeriesToPotentiallyRefit(SeriesModel seriesModel);

        void AddModifiedAcceptanceState(SeriesModel seriesModel, AcceptanceState previousAcceptanceState);

        /// <summary>
        /// The bulk form takes the same series-to-previous-state pairs as
        /// AddModifiedAcceptanceState.
        /// </summary>
        void AddModifiedAcceptanceStates(IEnumerable<KeyValuePair<SeriesModel, AcceptanceState>> pairs);

        bool TryGetAcceptanceState(SeriesModel seriesModel, out AcceptanceState acceptanceState);

        void RemoveAcceptanceState(SeriesModel seriesModel);

        void Clear();
    }
}
