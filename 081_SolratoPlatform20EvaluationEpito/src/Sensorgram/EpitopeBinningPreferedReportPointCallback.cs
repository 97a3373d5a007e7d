/*
 * Serves as the preferred-report-point callback for epitope binning: it supplies the alignment
 * curves from the wrapped source as the current curves and reports no selected report point.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram
{
    internal class EpitopeBinningPreferedReportPointCallback : IPreferredReportPointCallback
    {
        private readonly IEpitopeBinningAlignmentCurves _epitopeBinningAlignmentCurves;

        public EpitopeBinningPreferedReportPointCallback(IEpitopeBinningAlignmentCurves epitopeBinningAlignmentCurves)
        {
            _epitopeBinningAlignmentCurves = epitopeBinningAlignmentCurves;
        }

        public IEnumerable<ICurveModel> CurrentCurves()
        {
            // Curves are fetched from the source on each call rather than cached.
            return _epitopeBinningAlignmentCurves.AlignmentCurves();
        }

        public ReportPointDataModelKey SelectedReportPoint()
        {
            // A null result means no report point is selected.
            return null;
        }


    }
}
