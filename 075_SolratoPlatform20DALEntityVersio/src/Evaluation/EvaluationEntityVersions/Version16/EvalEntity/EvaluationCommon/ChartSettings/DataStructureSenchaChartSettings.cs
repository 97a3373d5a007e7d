/*
 * Holds chart display choices: the curve property used to color curves, and where the legend goes,
 * with Hidden offered alongside the four sides.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ChartSettings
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

    public enum LegendPlacementLocationEnumDal
    {
        Left,
        Right,
        Top,
        Bottom,
        Hidden
    }
}
