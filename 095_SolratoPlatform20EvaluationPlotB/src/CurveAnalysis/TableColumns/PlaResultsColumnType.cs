/*
 * Columns of the Pla results table: names, relative potency with confidence limits, common and
 * per-series slopes and R2 values, slope ratio, fit message.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns
{
    public enum PlaResultsColumnType
    {
        GroupName,
        Control,
        Sample,
        RelativePotency,
        ConfidenceIntervalLow,
        ConfidenceIntervalHigh,
        CommonSlope,
        CommonR2,
        ControlSlope,
        SampleSlope,
        ControlR2,
        SampleR2,
        SlopeRatio,
        FitMessage
    }
}
