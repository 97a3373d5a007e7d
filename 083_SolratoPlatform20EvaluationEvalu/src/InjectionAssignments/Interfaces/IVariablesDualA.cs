namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces
{
    /// <summary>
    /// Specifies Dual A variables.
    /// </summary>
    public interface IVariablesDualA : IVariables
    {
        /// <summary>
        /// The solution name used in the injection.
        /// </summary>
        string SolutionA { get; }

        /// <summary>
        /// The analyte's concentration in the injection, in molar.
        /// </summary>
        float? ConcentrationA { get; }

        /// <summary>
        /// If applicable, the analyte's molecular weight (kDa).
        /// </summary>
        float? MolecularWeightA { get; }

        /// <summary>
        /// The contact time of the injection.
        /// </summary>
        short? ContactTimeA { get; }
    }
}
