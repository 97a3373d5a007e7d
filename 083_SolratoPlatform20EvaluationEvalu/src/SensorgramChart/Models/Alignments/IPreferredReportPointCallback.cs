/*
 * Callback giving the selected report point key and the current curves, inputs for choosing a
 * preferred report point.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments
{
    public interface IPreferredReportPointCallback
    {
        ReportPointDataModelKey SelectedReportPoint();

        IEnumerable<ICurveModel> CurrentCurves();
    }
}
