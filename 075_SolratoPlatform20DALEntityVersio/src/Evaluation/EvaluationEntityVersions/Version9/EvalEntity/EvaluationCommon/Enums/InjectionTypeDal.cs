/*
 * Injection types, with None first at value 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Enums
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
        /// The members before Wash take 0 to 7, so 8 is unused. Wash is set to 9, and the members
        /// after it continue up to Ligand at 13.
        /// </summary>
        Wash = 9,
        CarryOverControl,
        General,
        Aba,
        Ligand
    }
}
