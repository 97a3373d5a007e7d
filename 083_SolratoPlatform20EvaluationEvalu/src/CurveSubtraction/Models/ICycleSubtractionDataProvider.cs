/*
 * Supplies cycle subtraction with the cycles in order and, for any single cycle, the curve data
 * models it contains.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models
{
    public interface ICycleSubtractionDataProvider
    {
        IEnumerable<CycleModel> OrderedCycles { get; }
        IEnumerable<ICurveDataModel> CreateCurvesInCycleList(CycleModel cycle);
    }
}
