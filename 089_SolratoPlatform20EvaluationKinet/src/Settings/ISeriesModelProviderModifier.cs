using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// Allows modifying the entries in a <see cref="ISeriesModelProvider{T}"/> implementing class.
    /// </summary>
    public interface ISeriesModelProviderModifier<T> : ISeriesModelProvider<T>
        where T : ISeriesModelFilterProperties
    {
        /// <summary>
        /// Assign the <paramref name="visibleAndHiddenSeriesModels"/> to the series model provider.
        /// </summary>
        void AssignVisibleAndHiddenSeriesModels(IEnumerable<T> visibleAndHiddenSeriesModels);

        /// <summary>
        /// Assign the <paramref name="visibleOrHiddenSeriesModel"/> to the series model provider at a certain
        /// <paramref name="index"/>.
        /// </summary>
        void AssignVisibleOrHiddenSeriesModel(T visibleOrHiddenSeriesModel, int index);

        /// <summary>
        /// Assign a visibility provider to the series model provider.
        /// </summary>
        void AssignVisibilityProvider(ISeriesModelVisibilityProvider visibilityProvider);
    }
}
