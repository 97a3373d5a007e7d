/*
 * Injection types numbered implicitly 0 to 7; Wash is then fixed at 9, so no member has value 8
 * and the rest run 10 to 14, ending with Dual.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums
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
        Wash = 9,
        CarryOverControl,
        General,
        Aba,
        Ligand,
        Dual
    }
}
