/*
 * Injection types numbered implicitly from None at 0 through SolventCorrectionStepwise at 7.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Enums
{
    public enum InjectionTypeDal
    {
        None,
        Capture,
        Analyte,
        Enhancement,
        Regeneration,
        SingleCycleKinetics,
        SolventCorrectionClassic,
        SolventCorrectionStepwise,
        /// <summary>
        /// The explicit 9 leaves 8 unassigned; later members count on from it, so CarryOverControl
        /// is 10, General 11, Aba 12 and Ligand 13.
        /// </summary>
        Wash = 9,
        CarryOverControl,
        General,
        Aba,
        Ligand,
    }
}
