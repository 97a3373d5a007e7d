using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;

/// <summary>
/// A cycle / curve data provider which uses evaluation data. It provides all non-sensorgram curves in ordered cycles.
/// </summary>
public class CycleSubtractionWithNonSensorgramDataProvider : ICycleSubtractionDataProvider
{
    /// <summary>
    /// Both members are read from this object on each call, so results reflect its current state
    /// rather than a snapshot.
    /// </summary>
    private readonly EvaluationData _evaluationData;

    /// <summary>
    /// A cycle / curve data provider which uses evaluation data. It provides all non-sensorgram curves in ordered cycles.
    /// </summary>
    /// <param name="evaluationData"><see cref="EvaluationData"/>.</param>
    public CycleSubtractionWithNonSensorgramDataProvider(EvaluationData evaluationData)
    {
        _evaluationData = evaluationData;
    }

    /// <inheritdoc />
    public IEnumerable<CycleModel> OrderedCycles => _evaluationData.OrderedCyclesWithNonSensorgramCurves;

    /// <inheritdoc />
    public IEnumerable<ICurveDataModel> CreateCurvesInCycleList(CycleModel cycle) => _evaluationData.CreateCurvesWithNonSensorgramCurvesInCycleList(cycle);
}
