/*
 * Injection kinds with explicit numbers; None is 0 and therefore the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums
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
        /// Numbering jumps from 7 to 9 here, so 8 names no member and a stored 8 reads back as an
        /// unnamed value.
        /// </summary>
        Wash = 9,
        CarryOverControl = 10,
        General = 11,
        Aba = 12,
        Ligand = 13,
        Dual = 14
    }
}
