/*
 * Exposes a single read-only flag that decides whether the quality control symbol is shown.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public interface IQualityControlSettings
    {
        bool IsQualityControlSymbolShown { get; }
    }
}
