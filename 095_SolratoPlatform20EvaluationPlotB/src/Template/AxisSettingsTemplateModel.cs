/*
 * Flat template snapshot of plot axis settings. It holds four parallel groups of source, response
 * type, column and report point for the left Y, channel-by-channel, bottom X and right Y axes,
 * plus the right-axis flag and the distribution order.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.Template
{
    public class AxisSettingsTemplateModel
    {
        public AxisSource PlotLeftAxisSource { get; set; }
        public AxisSource PlotChByChAxisSource { get; set; }
        public AxisSource PlotBottomAxisSource { get; set; }
        public AxisSource PlotRightAxisSource { get; set; }

        public ResponseType SelectedLeftYResponseType { get; set; }
        public ResponseType SelectedChByChResponseType { get; set; }
        public ResponseType SelectedXResponseType { get; set; }
        public ResponseType SelectedRightYResponseType { get; set; }

        /// <summary>
        /// Columns stay in entity form. The applier resolves them through
        /// ICurvePointSourceEntityMapper and fails when that yields null.
        /// </summary>
        public CurveSourceEntity SelectedLeftYColumnId { get; set; }
        public CurveSourceEntity SelectedChByChColumnId { get; set; }
        public CurveSourceEntity SelectedXColumnId { get; set; }
        public CurveSourceEntity SelectedRightYColumnId { get; set; }
        /// <summary>
        /// When false, the applier sets only this flag on the plot and leaves the right axis
        /// untouched.
        /// </summary>
        public bool PlotRightYAxisColumn { get; set; }

        public ReportPointDataModelKey SelectedLeftYReportPoint { get; set; }
        public ReportPointDataModelKey SelectedChByChReportPoint { get; set; }
        public ReportPointDataModelKey SelectedXReportPoint { get; set; }
        public ReportPointDataModelKey SelectedRightYReportPoint { get; set; }

        /// <summary>
        /// Used only by the bottom axis, when its source is Combined.
        /// </summary>
        public DistributionOrder SelectedDistribution { get; set; }
    }
}
