/*
 * Lists the properties a chart can color curves by; each choice's integer is its position, from
 * ColorByAnalysisStepPurposeChoice at 0 to ColorByBindingBehaviorMarkers at 10.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ChartSettings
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

        ColorByBindingBehaviorMarkers
    }
}
