/*
 * Lists chart colouring choices, from ColorByAnalysisStepPurposeChoice at 0 through
 * ColorByBindingBehaviorMarkers at 10.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings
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
        /// <summary>
        /// From here on the names drop the Choice suffix, and their values continue as 8, 9 and 10.
        /// </summary>
        ColorByConcentration,
        ColorByMolecularWeight,
        ColorByBindingBehaviorMarkers
    }
}
