namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums
{
    /// <summary>
    /// Defines what substep command type an injection event was originally created with.
    /// </summary>
    public enum InjectionTypeDal
    {
        /// <summary>
        /// None - used when creating injections that don't correspond to anything used in the runs.
        /// </summary>
        None,
        /// <summary>
        /// Numbers follow from None as zero, so Capture is one.
        /// </summary>
        Capture,
        Analyte,
        Enhancement,
        Regeneration,
        SingleCycleKinetics,
        SolventCorrectionClassic,
        SolventCorrectionStepwise,
        /// <summary>
        /// Fixed at 9, so the stored numbers of later members hold even if the earlier ones change.
        /// </summary>
        Wash = 9,
        /// <summary>
        /// Numbers run on from 9, so CarryOverControl is 10 and Dual is 14.
        /// </summary>
        CarryOverControl,
        General,
        Aba,
        Ligand,
        Dual,
    }
}
