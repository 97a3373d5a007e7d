/*
 * Injection kinds. Wash is fixed at 9, which leaves 8 unused and gives CarryOverControl through
 * Ligand the values 10 to 13.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Enums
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
    }
}
