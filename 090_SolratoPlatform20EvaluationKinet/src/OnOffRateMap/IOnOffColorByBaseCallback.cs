/*
 * Maps a series to the value it is colored by, then maps that value to a chart color.
 */
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.OnOffRateMap
{
    public interface IOnOffColorByBaseCallback
    {
        ChartColor ColorFor(object value);
        object ValueFor(SeriesModel seriesModel);
    }
}
