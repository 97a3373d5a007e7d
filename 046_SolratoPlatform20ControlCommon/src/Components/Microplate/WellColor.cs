/*
 * Names the color roles for wells and plate elements. WellColorToBrushConverter uses each member's
 * name, through ToString, as a brush resource key, so renaming a member changes which resource is
 * looked up.
 */
namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    public enum WellColor
    {
        /// <summary>
        /// The first three members are general element brushes; the rest are well content colors.
        /// </summary>
        WhiteBrush,
        ElementLineBrush,
        ElementFocusedBrush,
        DefaultWellColor,
        AnalyteWellColor,
        PolyWellColor,
        SingleCycleKineticsWellColor,
        AbaSolutionWellColor,
        ExtraSample1WellColor,
        ExtraSample2WellColor,
        /// <summary>
        /// CommandFlowPathIndicatorViewModel draws this color at opacity 0.8, while every other
        /// color gets 0.65.
        /// </summary>
        CaptureWellColor,
        EnhancementWellColor,
        RegenerationWellColor,
        SolventCorrectionWellColor,
        CarryOverWellColor,
        WashWellColor,
        GeneralWellColor,
        AbaFlankingSolutionWellColor,
        InjectAndEluteWellColor,
        MixWithSolutionWellColor,
        MixPositionWellColor,
        PredipWellColor,
        UserCreated1WellColor,
        UserCreated2WellColor,
        UserCreated3WellColor,
        ExtraPreparationWellColor1,
        ExtraPreparationWellColor2,
        ExtraPreparationWellColor3,
        ExtraPreparationWellColor4,
        /// <summary>
        /// The twelve immobilization solution colors are numbered 1 to 12, and each one resolves to
        /// its own resource by name.
        /// </summary>
        ImmobilizationSolutionWellColor1,
        ImmobilizationSolutionWellColor2,
        ImmobilizationSolutionWellColor3,
        ImmobilizationSolutionWellColor4,
        ImmobilizationSolutionWellColor5,
        ImmobilizationSolutionWellColor6,
        ImmobilizationSolutionWellColor7,
        ImmobilizationSolutionWellColor8,
        ImmobilizationSolutionWellColor9,
        ImmobilizationSolutionWellColor10,
        ImmobilizationSolutionWellColor11,
        ImmobilizationSolutionWellColor12,
        PositiveControlWellColor,
        NegativeControlWellColor,
        BlankWellColor
    }
}
