/*
 * Exposes the ordered cycles and the per-cycle curve lists of an EvaluationData instance through
 * ICycleSubtractionDataProvider, passing each call straight through without logic of its own.
 */
using System.Collections.Generic;

using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models
{
    public class CycleSubtractionDataProvider : ICycleSubtractionDataProvider
    {
        private readonly EvaluationData _evaluationData;

        public CycleSubtractionDataProvider(EvaluationData evaluationData)
        {
            _evaluationData = evaluationData;
        }

        public IEnumerable<CycleModel> OrderedCycles => _evaluationData.OrderedCycles;

        public IEnumerable<ICurveDataModel> CreateCurvesInCycleList(CycleModel cycle)
        {
            return _evaluationData.CreateCurvesInCycleList(cycle);
        }
    }
}
