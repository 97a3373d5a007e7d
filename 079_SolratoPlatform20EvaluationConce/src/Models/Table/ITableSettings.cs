/*
 * Holds the settings a concentration table reads: whether any channel normalization is available,
 * slope or single-channel mode, and the calibration curve type.
 */
namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table
{
    public interface ITableSettings
    {
        bool IsAnyChannelNormalizationAvailable { get; }
        bool IsSlope { get; }
        bool IsSingleChannel { get; }
        CalibrationCurveType CalibrationCurveType { get; }
    }
}
