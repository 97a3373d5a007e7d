using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    /// <summary>
    /// Provides run-level data used to number cycles and to resolve concentration units.
    /// </summary>
    public interface IRunDataModelDataProvider
    {
        /// <summary>
        /// Checks wether curves originate from one or more runs.
        /// </summary>
        bool IsSingleRun();
        /// <summary>
        /// Gets the cycle number of first cycle in the run.
        /// </summary>
        int CumulativeStartCycleNumber(int runIndex);
        /// <summary>
        /// Gets curve concentration value.
        /// </summary>
        ConcentrationUnitDataModelType ConcentrationUnit(Guid runId, ConcentrationUnitDataModelType orginalValue);
    }
}
