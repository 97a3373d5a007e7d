/*
 * Kinds of general column in the variable table: run, cycle, channel, and analysis step purpose
 * and name.
 */
namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    using System.Diagnostics.CodeAnalysis;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    internal enum CommonColumnType
    {
        /// <summary>
        /// Run is fixed at zero and the later members count up in declaration order.
        /// </summary>
        Run = 0,
        Cycle,
        Channel,
        AnalysisStepPurpose,
        AnalysisStepName,
    }
}
