/*
 * Callback for acceptance changes, either for no particular series or for one given series.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public interface IAcceptanceChangeCallback
    {
        void AcceptanceStateChanged();
        void AcceptanceStateChangedForSeries(SeriesModel series);
    }
}
