/*
 * Eleven chart coloring choices with explicit codes from 0 to 10, so moving a member does not
 * change its integer; ColorByAnalysisStepPurposeChoice, at 0, is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.ChartSettings
{
    public enum ColorByChoiceType
    {
        ColorByAnalysisStepPurposeChoice=0,
        ColorByChannelChoice=1,
        ColorByCurveChoice=2,
        ColorByCurveTypeChoice=3,
        ColorByControlTypeChoice=4,
        ColorByCycleChoice=5,
        ColorByLigandChoice=6,
        ColorBySampleChoice=7,
        ColorByConcentration=8,
        ColorByMolecularWeight=9,
        ColorByBindingBehaviorMarkers=10
    }
}
