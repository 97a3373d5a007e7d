/*
 * Chart enums for what curves are coloured by and where the legend sits.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.ChartSettings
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

    /// <summary>
    /// Hidden is placement value 4, so hiding the legend replaces any side choice. Left is 0 and
    /// the default.
    /// </summary>
    public enum LegendPlacementLocationEnumDal
    {
        Left,
        Right,
        Top,
        Bottom,
        Hidden
    }
}
