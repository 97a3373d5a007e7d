namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces
{
    /// <summary>
    /// Specifies ABA variables.
    /// </summary>
    public interface IVariablesAba : IVariables
    {
        /// <summary>
        /// The solution name used in the injection.
        /// </summary>
        string Solution { get; }

        /// <summary>
        /// If applicable, the analyte's molecular weight (kDa).
        /// </summary>
        float? MolecularWeight { get; }

        /// <summary>
        /// The contact time of the injection.
        /// </summary>
        short? ContactTime { get; }

        /// <summary>
        /// The switch to analyte time of the injection.
        /// </summary>
        short? PreAnalyteContactTime { get; }

        /// <summary>
        /// The flanking solution name applied before and after an injection, if applicable.
        /// </summary>
        string FlankingSolution { get; }
    }
}
