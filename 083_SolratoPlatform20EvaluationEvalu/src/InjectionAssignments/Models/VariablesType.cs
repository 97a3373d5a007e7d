namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    /// <summary>
    /// Specifies the variables type for an application type and injection kind.
    /// </summary>
    public enum VariablesType
    {
        /// <summary>
        /// Decides which IVariables interface applies to an injection; None means no variables.
        /// </summary>
        None,
        Capture,
        Analyte,
        Enhancement,
        Regeneration,
        SingleCycleKinetics,
        SolventCorrectionClassic,
        SolventCorrectionStepwise,
        Wash,
        CarryOverControl,
        General,
        Aba,
        Ligand,
        DualA,
        DualB,
    }
}
