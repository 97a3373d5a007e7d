/*
 * Property that colors chart curves: step purpose, channel, curve or its type, control type,
 * cycle, ligand, sample, concentration, molecular weight or binding behavior markers.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.ChartSettings
{
    public enum ColorByChoiceType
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
        ColorByBindingBehaviorMarkers,
    }
}
