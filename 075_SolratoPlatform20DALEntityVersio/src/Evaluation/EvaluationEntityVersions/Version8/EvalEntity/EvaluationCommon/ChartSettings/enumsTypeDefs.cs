/*
 * Chart enums for legend placement and the choice of property that curve colours follow.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.ChartSettings
{

    /// <summary>
    /// Enumerates legend placement options.
    /// </summary>
    public enum LegendPlacementLocationEnumDal
    {
        /// <summary>
        /// Explicit values 0 to 4 pin each placement's number regardless of member order.
        /// </summary>
        Left = 0,

        Right = 1,

        Top = 2,

        Bottom = 3,

        Hidden = 4
    };

    /// <summary>
    /// Implicit values run 0 to 10 in declaration order.
    /// </summary>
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
