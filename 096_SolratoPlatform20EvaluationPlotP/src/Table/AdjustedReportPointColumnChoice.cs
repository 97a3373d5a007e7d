/*
 * Offers an adjusted-response column for one report point to a plot table, and adds it only when
 * the table doesn't already show that report point's adjusted response. The caller passes the
 * current root columns to CreateColumnsToAdd and gets back either nothing or one new column. That
 * column is built on an AdjustedReportPointSource that pairs the stored report point key with the
 * adjustment model.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Table
{
    internal class AdjustedReportPointColumnChoice : TableColumnChoice
    {
        #region Fields
        private readonly ReportPointDataModelKey _reportPoint;
        private readonly ReportPointAdjustmentModel _adjustmentModel;
        #endregion

        #region Construction
        /// <summary>
        /// The report point's name is passed to the base class as the label of this choice.
        /// </summary>
        internal AdjustedReportPointColumnChoice(ReportPointDataModelKey reportPoint,  ReportPointAdjustmentModel adjustmentModel)
            : base(reportPoint.Name)
        {
            _reportPoint = reportPoint;
            _adjustmentModel = adjustmentModel;
        }
        #endregion

        #region Base class override
        public override IEnumerable<CurvePointSourceTableColumnViewModel> CreateColumnsToAdd(IList<CurvePointSourceTableColumnViewModel> targetRoots)
        {
            // Because this is an iterator, the check runs only when the result is enumerated. A
            // column blocks the addition only if its source is a ReportPointSource with an equal
            // report point and the AdjustedResponse type, so a plain column for the same point
            // does not.
            if (targetRoots
                .Select(r => r.PointSource)
                .Where(c => c is ReportPointSource)
                .Cast<ReportPointSource>()
                .Any(c => Equals(c.ReportPoint, _reportPoint) 
                          && c.ResponseType == ResponseType.AdjustedResponse)
                )
            {
                yield break;
            }

            yield return new CurvePointSourceTableColumnViewModel(new AdjustedReportPointSource(_reportPoint, _adjustmentModel), new ReportPointSourceDisplayNames());
        }
        #endregion
    }
}
