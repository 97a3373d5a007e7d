/*
 * Exposes the series-model visibility API for SeriesModel without generics by forwarding every
 * member to a GenericSeriesModelProvider<SeriesModel> that it creates in its constructor. It adds
 * no logic of its own, so the same call order holds: a visibility provider must be assigned before
 * visible lists, visibility checks or counts are read.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    internal sealed class SeriesModelProvider : ISeriesModelProviderModifier
    {
        /// <summary>
        /// Typed as the generic modifier interface; the only instance stored is the one created in
        /// the constructor.
        /// </summary>
        private readonly ISeriesModelProviderModifier<SeriesModel> _genericProvider;

        public SeriesModelProvider(IEnumerable<SeriesModel> visibleAndHiddenSeriesModels)
        {
            // Null input is accepted here, because the generic provider turns it into an empty
            // array.
            _genericProvider = new GenericSeriesModelProvider<SeriesModel>(visibleAndHiddenSeriesModels);
        }

        public IReadOnlyList<SeriesModel> VisibleSeriesModels => _genericProvider.VisibleSeriesModels;

        public IReadOnlyList<SeriesModel> VisibleAndHiddenSeriesModels => _genericProvider.VisibleAndHiddenSeriesModels;

        public IReadOnlyList<SeriesModel> VisibleSeriesModelsIgnoreClassifications => _genericProvider.VisibleSeriesModelsIgnoreClassifications;

        public void AssignVisibleAndHiddenSeriesModels(IEnumerable<SeriesModel> visibleAndHiddenSeriesModels)
        {
            _genericProvider.AssignVisibleAndHiddenSeriesModels(visibleAndHiddenSeriesModels);
        }

        public void AssignVisibleOrHiddenSeriesModel(SeriesModel visibleOrHiddenSeriesModel, int index)
        {
            _genericProvider.AssignVisibleOrHiddenSeriesModel(visibleOrHiddenSeriesModel, index);
        }

        public void AssignVisibilityProvider(ISeriesModelVisibilityProvider visibilityProvider)
        {
            _genericProvider.AssignVisibilityProvider(visibilityProvider);
        }

        public bool AlwaysIgnoreClassifications
        {
            get => _genericProvider.AlwaysIgnoreClassifications;
            set => _genericProvider.AlwaysIgnoreClassifications = value;
        }

        public bool IsSeriesModelVisible(SeriesModel seriesModel)
        {
            return _genericProvider.IsSeriesModelVisible(seriesModel);
        }

        public int CountWithVisibleAcceptanceState(VisibleAcceptanceState visibleAcceptanceState)
        {
            return _genericProvider.CountWithVisibleAcceptanceState(visibleAcceptanceState);
        }
    }
}
