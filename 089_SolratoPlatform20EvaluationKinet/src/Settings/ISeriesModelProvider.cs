using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// Provides a list of <see cref="SeriesModel"/> that can be filtered based on the provider settings.
    /// </summary>
    public interface ISeriesModelProvider<T>
        where T : ISeriesModelFilterProperties
    {
        /// <summary>
        /// Get the list of <see cref="SeriesModel"/> with accepted <see cref="AcceptanceState"/>
        /// and also matching classification.
        /// If none found get the '<see cref="AlwaysIgnoreClassifications"/>' filter.
        /// </summary>
        IReadOnlyList<T> VisibleSeriesModels { get; }

        /// <summary>
        /// Get all visible and hiden <see cref="SeriesModel"/> without any filter.
        /// </summary>
        IReadOnlyList<T> VisibleAndHiddenSeriesModels { get; }
        
        /// <summary>
        /// Applies only the acceptance filter, ignoring the classification filter.
        /// </summary>
        IReadOnlyList<T> VisibleSeriesModelsIgnoreClassifications { get; }

        /// <summary>
        /// Always ignore the <see cref="ClassificationType"/> filter.
        /// </summary>
        bool AlwaysIgnoreClassifications { get; set; }

        /// <summary>
        /// Return true if the <see cref="SeriesModel"/> is visible given the separate filters.
        /// </summary>
        bool IsSeriesModelVisible(T seriesModel);

        /// <summary>
        /// Return the count of series which have the given <see cref="VisibleAcceptanceState"/>.
        /// </summary>
        int CountWithVisibleAcceptanceState(VisibleAcceptanceState visibleAcceptanceState);
    }
}
