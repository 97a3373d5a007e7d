/*
 * Reports color changes and asks whether a series is visible in the affinity or kinetic view.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.OnOffRateMap
{
    public interface IOnOffColorByCallback
    {
        void UpdateAfterColorChanged();
        bool IsAffinityVisible(SeriesModel series);
        bool IsKineticVisible(SeriesModel series);
    }
}
