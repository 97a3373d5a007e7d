/*
 * Lists the ways chart curves can be colored, such as by step purpose, channel, curve, cycle,
 * ligand, sample, concentration, molecular weight or binding behavior markers, as 0 to 10.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.ChartSettings
{
    public enum ColorByChoiceType
    {
        ColorByAnalysisStepPurposeChoice = 0,
        ColorByChannelChoice = 1,
        ColorByCurveChoice = 2,
        ColorByCurveTypeChoice = 3,
        ColorByControlTypeChoice = 4,
        ColorByCycleChoice = 5,
        ColorByLigandChoice = 6,
        ColorBySampleChoice = 7,
        ColorByConcentration = 8,
        ColorByMolecularWeight = 9,
        ColorByBindingBehaviorMarkers = 10
    }
}
