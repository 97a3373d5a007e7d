/*
 * Supplies plot values for a single report point after the active report point adjustments are
 * applied. It reads a shared adjustment model on every call, so switching adjustments on or off
 * changes both the returned values and the number format without rebuilding the source.
 */
using System;
using Solrato.BelbeZo;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource
{
    public class AdjustedReportPointSource : ReportPointSource
    {
        /// <summary>
        /// Must be non-null: the constructor does not check it, yet ValueFormatType and ValueFor
        /// dereference it on every call.
        /// </summary>
        private readonly ReportPointAdjustmentModel _adjustmentModel;
        public override ValueFormatType ValueFormatType
        {
            get
            {
                // Any one of the three adjustment flags, or a relative response type, is enough to
                // switch away from the base class format.
                if (_adjustmentModel.AssignedAdjustmentResponseType == AdjustmentResponseType.RelativeResponse || _adjustmentModel.MwAdjustmentsActive || _adjustmentModel.AfcAdjustmentsActive || _adjustmentModel.CaptureAdjustmentsActive)
                {
                    return ValueFormatType.ThreeDigitsFixedPointOrScientific;
                }
                return base.ValueFormatType;
            }
        }

        /// <summary>
        /// The base class is always given a relative response type, and the null check on
        /// reportPoint runs only after the base constructor has received it.
        /// </summary>
        public AdjustedReportPointSource(ReportPointDataModelKey reportPoint, ReportPointAdjustmentModel adjustmentModel) : base(reportPoint, ResponseType.RelativeResponse)
        {
            if (reportPoint == null)
            {
                throw new ArgumentNullException("reportPoint");
            }
            _adjustmentModel = adjustmentModel;
        }
        
        public override object ValueFor(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException("curve");
            }
            // Returns null rather than the unadjusted value when no adjustment is active, so
            // callers get no value at all until an adjustment is switched on.
            var adjustedResponse = _adjustmentModel.AnyAdjustmentActive ? _adjustmentModel.AdjustReportPoint(curve.ReportPoints, ReportPoint) : null;
            
            return adjustedResponse;
        }
        
    }
}
