/*
 * Names the kinds of injection with fixed integers, and None as 0 is the value of an unset field.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Enums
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
        /// <summary>
        /// No member has 8, so a stored 8 casts to an unnamed value.
        /// </summary>
        Wash = 9,
        CarryOverControl = 10,
        General = 11,
        Aba = 12,
        Ligand = 13,
        Dual = 14
    }
}
