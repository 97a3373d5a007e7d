namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// <see cref="ISeriesModelProvider{T}"/> of <see cref="SeriesModel"/>.
    /// </summary>
    public interface ISeriesModelProvider : ISeriesModelProvider<SeriesModel>
    {
    }

    /// <summary>
    /// <see cref="ISeriesModelProviderModifier{T}"/> of <see cref="SeriesModel"/>.
    /// </summary>
    public interface ISeriesModelProviderModifier : ISeriesModelProviderModifier<SeriesModel>, ISeriesModelProvider
    {
    }
}
