/*
 * Keeps an array of series models and answers which of them are visible under rules read from an
 * assigned visibility provider. AssignVisibilityProvider must run before any visibility query or
 * count, because those read the provider's properties. Visible lists are recomputed on every read,
 * so they follow later changes to the provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public sealed class GenericSeriesModelProvider<T> : ISeriesModelProviderModifier<T> where T : ISeriesModelFilterProperties
    {
        /// <summary>
        /// Translates the acceptance filter chosen for display into the underlying states it
        /// admits. All expands to every AcceptanceState value, so it never excludes a series on
        /// acceptance.
        /// </summary>
        private readonly IReadOnlyDictionary<VisibleAcceptanceState, AcceptanceState[]> _acceptanceStateMap = new Dictionary<VisibleAcceptanceState, AcceptanceState[]>
        {
            { VisibleAcceptanceState.Accepted, new[] { AcceptanceState.Accepted } },
            { VisibleAcceptanceState.Rejected, new[] { AcceptanceState.Rejected } },
            { VisibleAcceptanceState.Uncertain, new[] { AcceptanceState.Uncertain } },
            { VisibleAcceptanceState.All, Enum.GetValues(typeof(AcceptanceState)).Cast<AcceptanceState>().ToArray() },
        };

        private T[] _visibleAndHiddenSeriesModels;
        private ISeriesModelVisibilityProvider _visibilityProvider;

        public GenericSeriesModelProvider(IEnumerable<T> visibleAndHiddenSeriesModels)
        {
            AssignVisibleAndHiddenSeriesModels(visibleAndHiddenSeriesModels);
        }

        /// <summary>
        /// Builds a new array on each access, using the provider's current settings.
        /// </summary>
        public IReadOnlyList<T> VisibleSeriesModels => _visibleAndHiddenSeriesModels.Where(IsSeriesModelVisible).ToArray();

        public IReadOnlyList<T> VisibleAndHiddenSeriesModels => _visibleAndHiddenSeriesModels;

        /// <summary>
        /// Passes every acceptance state and sets ignoreClassifications to true, so only the
        /// show-rejected rule can hide a series here.
        /// </summary>
        public IReadOnlyList<T> VisibleSeriesModelsIgnoreClassifications => _visibleAndHiddenSeriesModels
            .Where(s => IsSeriesModelVisible(s, _visibilityProvider.ShowRejected, _acceptanceStateMap[VisibleAcceptanceState.All], true, _visibilityProvider.VisibleClassifications, _visibilityProvider.IsEmptyClassificationsVisible))
            .ToArray();

        public void AssignVisibleAndHiddenSeriesModels(IEnumerable<T> visibleAndHiddenSeriesModels)
        {
            // A null sequence yields an empty array; otherwise the sequence is copied into a new
            // array, so later changes to the source collection are not seen.
            _visibleAndHiddenSeriesModels = visibleAndHiddenSeriesModels != null ? visibleAndHiddenSeriesModels.ToArray() : Array.Empty<T>();
        }

        public void AssignVisibleOrHiddenSeriesModel(T visibleOrHiddenSeriesModel, int index)
        {
            // Replaces one slot in place; the index must lie inside the array assigned earlier, or
            // the array access throws.
            _visibleAndHiddenSeriesModels[index] = visibleOrHiddenSeriesModel;
        }

        public void AssignVisibilityProvider(ISeriesModelVisibilityProvider visibilityProvider)
        {
            _visibilityProvider = visibilityProvider;
        }

        public bool AlwaysIgnoreClassifications { get; set; }

        public bool IsSeriesModelVisible(T seriesModel)
        {
            return IsSeriesModelVisible(
                seriesModel,
                _visibilityProvider.ShowRejected,
                _acceptanceStateMap[_visibilityProvider.VisibleAcceptanceState],
                AlwaysIgnoreClassifications,
                _visibilityProvider.VisibleClassifications,
                _visibilityProvider.IsEmptyClassificationsVisible);
        }

        /// <summary>
        /// Applies the same filter as IsSeriesModelVisible, but with the acceptance state given by
        /// the caller instead of the provider's.
        /// </summary>
        public int CountWithVisibleAcceptanceState(VisibleAcceptanceState visibleAcceptanceState)
        {
            return _visibleAndHiddenSeriesModels.Count(
                s => IsSeriesModelVisible(
                    s,
                    _visibilityProvider.ShowRejected,
                    _acceptanceStateMap[visibleAcceptanceState],
                    AlwaysIgnoreClassifications,
                    _visibilityProvider.VisibleClassifications,
                    _visibilityProvider.IsEmptyClassificationsVisible));
        }

        private static bool IsSeriesModelVisible(T seriesModel, bool showRejected, IEnumerable<AcceptanceState> visibleAcceptanceStates, bool ignoreClassifications, IEnumerable<ClassificationType> visibleClassifications, bool isEmptyClassificationsVisible)
        {
            // Runs before the acceptance check, so a rejected series stays hidden when rejected
            // ones are not shown, even if the state set is All.
            if (!showRejected && seriesModel.AcceptanceState == AcceptanceState.Rejected)
            {
                return false;
            }

            if (!visibleAcceptanceStates.Contains(seriesModel.AcceptanceState))
            {
                return false;
            }

            if (!ignoreClassifications)
            {
                // For example, with empty classifications shown, a series with no classifications
                // passes. With visible {A}, a series classed {B} fails, and one classed {A, B}
                // passes.
                if (!isEmptyClassificationsVisible || seriesModel.Classifications.Any())
                {
                    return visibleClassifications.Intersect(seriesModel.Classifications).Any();
                }
            }

            return true;
        }
    }
}
