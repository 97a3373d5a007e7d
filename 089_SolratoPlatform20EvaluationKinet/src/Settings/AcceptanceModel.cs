using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// Sets acceptance states on series, reports each change to the callback, and remembers the
    /// last changed series until the selection changes.
    /// </summary>
    public sealed class AcceptanceModel : IDisposable
    {
        private readonly SeriesModelSelection _seriesSelection;
        private readonly IAcceptanceChangeCallback _callback;
        private bool _isDisposed;

        public IReadOnlyList<SeriesModel> PreviouslyChangedSeriesList { get; private set; }

        /// <summary>
        /// The reason why this property is necessary is because of the interplay with SeriesSelection's SelectionChanged event
        /// as follows.
        ///  1. The user selects 3 series and clicks a sensorgram's "Reject" button. As a result, those 3 series become rejected.
        ///  2. Immediately thereafter, it is detected that the 3 series' acceptance has changed since last evaluation.
        ///  3. A dialog appears with a checkbox "re-evaluate rejected series". If the user decides to click in the checkbox,
        ///     the above selection is queried to determine which curves have changed their acceptance state. With the current
        ///     implementation, this list can be found by querying the SeriesModelSelection instance. Query: List series = _seriesSelection.SelectedSeries.ToList()
        ///  4. Because we are waiting for the user's command (in a GUI tread), the above wait blocks the sensorgram->result->analysis
        ///     series re-evaluation. In that process, the _seriesSelection.SelectedSeries gets cleared, at which point the SelectedSeries
        ///     is an empty list that is propagated through the result tree.
        ///  5. Then, the user clicks the checkbox and we go back to step 3, querying the _seriesSelection instance. However,
        ///     in the meantime, this object (previously empty list of series) has been cleared, at which point the query yields
        ///     a null list with zero items.
        /// At the heart of this problem is the fact that process step 4 above changes in a delayed manner the _seriesSelection's
        /// content. For this reason, this property allowed to freeze the previously changed series list prior to entering step 4.
        /// </summary>
        public bool FreezePreviouslyChangedSeriesList { get; set; }

        public AcceptanceModel(SeriesModelSelection seriesSelection, IAcceptanceChangeCallback callback)
        {
            _seriesSelection = seriesSelection;
            // Unsubscribed in Dispose; without disposing, the selection keeps this model alive.
            _seriesSelection.SelectionChanged += OnSelectionChanged;

            _callback = callback;

            // Starts empty rather than null so readers never need a null check.
            PreviouslyChangedSeriesList = Array.Empty<SeriesModel>();
        }

        /// <summary>
        /// Series that still need a fit cannot be accepted, so they never count here.
        /// </summary>
        public static bool CanAnyBeAccepted(IEnumerable<SeriesModel> series)
        {
            return series.Any(si => si.IsAnyFitRequired == false && si.AcceptanceState != AcceptanceState.Accepted);
        }

        public void AcceptSeries(IEnumerable<SeriesModel> series)
        {
            // The input is materialized once so the same series are both updated and stored, even
            // if the caller passes a lazy query.
            var seriesList = series.ToList();
            // Series that still require a fit are skipped, yet the whole input list is still
            // stored as the previously changed list.
            foreach (var seriesInfo in seriesList.Where(s => !s.IsAnyFitRequired))
            {
                seriesInfo.AcceptanceState = AcceptanceState.Accepted;
                _callback.AcceptanceStateChangedForSeries(seriesInfo);
            }

            // The aggregate notification follows the per-series ones and fires even when nothing
            // was changed, including for an empty input.
            _callback.AcceptanceStateChanged();

            // Assigned after the callbacks so a handler that changes the selection cannot clear
            // the new list.
            PreviouslyChangedSeriesList = seriesList;
        }

        /// <summary>
        /// Only series that are already rejected make this false.
        /// </summary>
        public static bool CanAnyBeRejected(IEnumerable<SeriesModel> series)
        {
            return series.Any(si => si.AcceptanceState == AcceptanceState.Accepted || si.AcceptanceState == AcceptanceState.Undecided || si.AcceptanceState == AcceptanceState.Uncertain);
        }

        public void RejectSeries(IEnumerable<SeriesModel> series)
        {
            var seriesList = series.ToList();
            foreach (var seriesInfo in seriesList)
            {
                seriesInfo.AcceptanceState = AcceptanceState.Rejected;
                _callback.AcceptanceStateChangedForSeries(seriesInfo);
            }

            _callback.AcceptanceStateChanged();

            PreviouslyChangedSeriesList = seriesList;
        }

        public void UncertainSeries(IEnumerable<SeriesModel> series)
        {
            var seriesList = series.ToList();
            foreach (var seriesInfo in seriesList)
            {
                seriesInfo.AcceptanceState = AcceptanceState.Uncertain;
                _callback.AcceptanceStateChangedForSeries(seriesInfo);
            }

            _callback.AcceptanceStateChanged();

            PreviouslyChangedSeriesList = seriesList;
        }

        /// <summary>
        /// Undecided maps to clearing; any value outside the four states throws.
        /// </summary>
        public void AssignState(AcceptanceState acceptanceState, IEnumerable<SeriesModel> series)
        {
            switch (acceptanceState)
            {
                case AcceptanceState.Undecided:
                    ClearAcceptanceState(series);
                    break;

                case AcceptanceState.Accepted:
                    AcceptSeries(series);
                    break;

                case AcceptanceState.Rejected:
                    RejectSeries(series);
                    break;

                case AcceptanceState.Uncertain:
                    UncertainSeries(series);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(acceptanceState), acceptanceState, null);
            }
        }

        /// <summary>
        /// Only series that are already undecided make this false.
        /// </summary>
        public static bool CanAnyBeCleared(IEnumerable<SeriesModel> series)
        {
            return series.Any(si => si.AcceptanceState == AcceptanceState.Accepted || si.AcceptanceState == AcceptanceState.Rejected || si.AcceptanceState == AcceptanceState.Uncertain);
        }

        public void ClearAcceptanceState(IEnumerable<SeriesModel> series)
        {
            var seriesList = series.ToList();
            foreach (var seriesInfo in seriesList)
            {
                seriesInfo.AcceptanceState = AcceptanceState.Undecided;
                _callback.AcceptanceStateChangedForSeries(seriesInfo);
            }

            _callback.AcceptanceStateChanged();

            PreviouslyChangedSeriesList = seriesList;
        }

        /// <summary>
        /// While frozen, the stored list survives selection changes so a pending dialog can still
        /// read which series changed.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            if (FreezePreviouslyChangedSeriesList)
            {
                return;
            }

            PreviouslyChangedSeriesList = Array.Empty<SeriesModel>();
        }

        /// <summary>
        /// Safe to call more than once; only the first call unsubscribes.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            _seriesSelection.SelectionChanged -= OnSelectionChanged;

            _isDisposed = true;
        }
    }
}
