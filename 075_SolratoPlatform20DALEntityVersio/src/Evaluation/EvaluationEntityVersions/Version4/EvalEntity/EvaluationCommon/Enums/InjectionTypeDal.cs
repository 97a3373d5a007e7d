/*
 * Lists injection kinds with None at 0. No member has value 8, because Wash jumps from 7 to 9. A
 * cast of 8 therefore gives an unnamed value that Enum.IsDefined rejects.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums
{
    public enum InjectionTypeDal
    {
        None = 0,
        Capture = 1,
        Analyte = 2,
        Enhancement = 3,
        Regeneration = 4,
        SingleCycleKinetics = 5,
        SolventCorrectionClassic = 6,
        SolventCorrectionStepwise = 7,
        Wash = 9,
        CarryOverControl = 10,
        General = 11,
        Aba = 12,
        Ligand = 13,
    }
}
