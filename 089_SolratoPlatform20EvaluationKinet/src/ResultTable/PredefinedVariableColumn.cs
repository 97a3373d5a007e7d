namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable
{
    /// <summary>
    /// Enumerates into concentration variable and response,
    /// molecular weight variable and response, solution variable
    /// and response, pre analyte solution variable and pre analyte
    /// solution response, pre analyte contact time variable and
    /// pre analyte contact time response.
    /// </summary>
    public enum PredefinedVariableColumn
    {
        /// <summary>
        /// Values come in pairs of a variable column and its response column; keep these pairs
        /// adjacent when adding members.
        /// </summary>
        ConcentrationVariable,
        ConcentrationResponse,
        MolecularWeightVariable,
        MolecularWeightResponse,
        SolutionVariable,
        SolutionResponse,
        PreAnalyteSolutionVariable,
        PreAnalyteSolutionResponse,
        PreAnalyteContactTimeVariable,
        PreAnalyteContactTimeResponse
    }
}
