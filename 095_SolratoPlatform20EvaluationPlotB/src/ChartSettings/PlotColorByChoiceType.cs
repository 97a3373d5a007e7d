/*
 * Properties plot curves can be colored by, from step purpose, channel and curve through sample,
 * concentration, molecular weight and binding behavior markers.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ChartSettings
{
    public enum PlotColorByChoiceType
    {
        ColorByAnalysisStepPurposeChoice,
        ColorByChannelChoice,
        ColorByCurveChoice,
        ColorByCurveTypeChoice,
        ColorByControlTypeChoice,
        ColorByCycleChoice,
        ColorByLigandChoice,
        ColorBySampleChoice,
        ColorByConcentration,
        ColorByMolecularWeight,
        ColorByBindingBehaviorMarkers
    }
}
