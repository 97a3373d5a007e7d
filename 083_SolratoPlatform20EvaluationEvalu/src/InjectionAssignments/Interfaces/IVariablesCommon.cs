namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces
{
    /// <summary>
    /// Specifies the common variables.
    /// </summary>
    public interface IVariablesCommon : IVariables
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
    }
}
