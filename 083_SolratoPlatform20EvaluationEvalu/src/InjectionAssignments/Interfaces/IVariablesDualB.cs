namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces
{
    /// <summary>
    /// Specifies Dual B variables.
    /// </summary>
    public interface IVariablesDualB : IVariables
    {
        /// <summary>
        /// The solution name used in the injection.
        /// </summary>
        string SolutionB { get; }

        /// <summary>
        /// The analyte's concentration in the injection, in molar.
        /// </summary>
        float? ConcentrationB { get; }

        /// <summary>
        /// If applicable, the analyte's molecular weight (kDa).
        /// </summary>
        float? MolecularWeightB { get; }

        /// <summary>
        /// The contact time of the injection.
        /// </summary>
        short? ContactTimeB { get; }
    }
}
