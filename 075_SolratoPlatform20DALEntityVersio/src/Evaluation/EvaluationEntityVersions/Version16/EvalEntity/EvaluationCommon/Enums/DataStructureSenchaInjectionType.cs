/*
 * Lists injection types and the None, A and B sub-injection names.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums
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
        /// Wash is fixed at 9, leaving 8 unused; the members after it count on from there,
        /// CarryOverControl 10 through Dual 14.
        /// </summary>
        Wash = 9,
        CarryOverControl,
        General,
        Aba,
        Ligand,
        Dual
    }

    public enum NamedSubInjectionTypeDal
    {
        None,
        A,
        B
    }
}
