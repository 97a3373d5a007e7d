/*
 * Eleven color-by choices valued 0 to 10 in declaration order; inserting a member before the end
 * shifts each later value, such as ColorByMolecularWeight from 9.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.ChartSettings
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
