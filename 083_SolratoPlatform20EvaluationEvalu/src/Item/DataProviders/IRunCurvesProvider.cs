/*
 * Supplies editable curve models taken from runs: either every curve from the runs, or only the
 * run curves counted as included.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders
{
    public interface IRunCurvesProvider
    {
        IEnumerable<EditableCurveDataModel> CurvesFromRuns();

        IEnumerable<EditableCurveDataModel> IncludedRunCurves();
    }
}
