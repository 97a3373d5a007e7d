/*
 * Supplies the relative positions at which an affinity range may be placed.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    public interface IAffinityRangeSupportedPositionsProvider
    {
        IEnumerable<RelativePosition> SupportedPositions { get; }
    }
}
