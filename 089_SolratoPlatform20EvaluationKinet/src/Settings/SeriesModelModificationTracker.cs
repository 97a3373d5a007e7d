using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// Dto used to store information between primitive setting change from the ui and the actual series model tracking
    /// done in the <see cref="SeriesModelChangeTracker"/>.
    /// </summary>
    public sealed class SeriesModelModificationTracker : ISeriesModelModificationTracker
    {
        /// <summary>
        /// Lists keep insertion order, and the Contains checks keep duplicates out. Each check is a
        /// linear scan, so adding n series costs O(n²).
        /// </summary>
        private readonly List<SeriesModel> _seriesWithModifiedFits = new List<SeriesModel>();
        private readonly List<SeriesModel> _seriesToPotentiallyRefit = new List<SeriesModel>();
        private readonly Dictionary<SeriesModel, AcceptanceState> _seriesWithModifiedAcceptanceStatesMap = new Dictionary<SeriesModel, AcceptanceState>();

        public IReadOnlyCollection<SeriesModel> SeriesWithModifiedFits => _seriesWithModifiedFits;

        public IReadOnlyCollection<SeriesModel> SeriesToPotentiallyRefit => _seriesToPotentiallyRefit;

        /// <summary>
        /// A new list is built on every read, so callers get a snapshot that later changes do not
        /// affect.
        /// </summary>
        public IReadOnlyCollection<SeriesModel> SeriesWithModifiedAcceptanceStates => _seriesWithModifiedAcceptanceStatesMap.Keys.ToList();

        public void AddModifiedFit(SeriesModel seriesModel)
        {
            if (!_seriesWithModifiedFits.Contains(seriesModel))
            {
                _seriesWithModifiedFits.Add(seriesModel);
            }
        }

        public void AddModifiedFits(IEnumerable<SeriesModel> seriesModels)
        {
            foreach (var seriesModel in seriesModels)
            {
                AddModifiedFit(seriesModel);
            }
        }

        public void AddSeriesToPotentiallyRefit(SeriesModel seriesModel)
        {
            if (!_seriesToPotentiallyRefit.Contains(seriesModel))
            {
                _seriesToPotentiallyRefit.Add(seriesModel);
            }
        }

        /// <summary>
        /// Stores the acceptance state before the modification which can be used to determine if the acceptance state
        /// has changed from undecided to (rejected | accepted | excluded).
        /// When calling the method more than once for the same series the dictionary will act as if the method calls
        /// are combined. For example, setting it two times in a row from accepted to rejected and then from rejected
        /// to accepted would then never be added (because the previous state was accepted).
        /// </summary>
        public void AddModifiedAcceptanceState(SeriesModel seriesModel, AcceptanceState previousAcceptanceState)
        {
            // The first recorded previous state wins. Later calls for the same series are ignored
            // until RemoveAcceptanceState or Clear.
            if (!_seriesWithModifiedAcceptanceStatesMap.ContainsKey(seriesModel))
            {
                _seriesWithModifiedAcceptanceStatesMap.Add(seriesModel, previousAcceptanceState);
            }
        }

        public void AddModifiedAcceptanceStates(IEnumerable<KeyValuePair<SeriesModel, AcceptanceState>> pairs)
        {
            // Pairs are added in order, so if a series appears twice, its first value is kept.
            foreach (var pair in pairs)
            {
                AddModifiedAcceptanceState(pair.Key, pair.Value);
            }
        }

        public bool TryGetAcceptanceState(SeriesModel seriesModel, out AcceptanceState acceptanceState)
        {
            return _seriesWithModifiedAcceptanceStatesMap.TryGetValue(seriesModel, out acceptanceState);
        }

        public void RemoveAcceptanceState(SeriesModel seriesModel)
        {
            // Once removed, the next AddModifiedAcceptanceState call for the series records a
            // fresh previous state.
            _seriesWithModifiedAcceptanceStatesMap.Remove(seriesModel);
        }

        public void Clear()
        {
            _seriesWithModifiedFits.Clear();
            _seriesToPotentiallyRefit.Clear();
            _seriesWithModifiedAcceptanceStatesMap.Clear();
        }
    }
}
