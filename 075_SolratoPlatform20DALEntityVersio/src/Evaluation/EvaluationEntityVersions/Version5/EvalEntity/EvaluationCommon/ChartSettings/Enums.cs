/*
 * Chart options for curve colouring and legend placement. The colour choices run from 0 to 10 and
 * legend Hidden is 4, so an unset placement shows the legend on the left.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.ChartSettings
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
        ColorByBindingBehaviorMarkers = 10,
    }

    public enum LegendPlacementLocationEnumDal
    {
        Left = 0,
        Right = 1,
        Top = 2,
        Bottom = 3,
        Hidden = 4,
    }
}
