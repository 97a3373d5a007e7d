/*
 * Injection kinds coded 0 to 12 with no member at 8; casting 8 or 13 gives an unnamed value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums
{
    public enum InjectionTypeDal
    {
        None=0,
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
        Aba = 12
    }
}
