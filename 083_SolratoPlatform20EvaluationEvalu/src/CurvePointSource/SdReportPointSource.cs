/*
 * Reads the standard deviation of one report point from a curve, for display in four-digit
 * fixed-point or scientific format.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource
{
    using System;
    using Common;
    using CurveLogic;
    using DataModels;

    public class SdReportPointSource : ReportPointSource
    {
        public override ValueFormatType ValueFormatType => ValueFormatType.FourDigitsFixedPointOrScientific;

        public SdReportPointSource(ReportPointDataModelKey reportPoint)
            : base(reportPoint, ResponseType.Sd)
        {
        }

        /// <summary>
        /// Returns null when the curve lacks the report point, and a boxed value otherwise. A null
        /// curve throws.
        /// </summary>
        public override object ValueFor(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            return curve.ReportPoints.GetReportPoint(ReportPoint)?.StandardDeviation;
        }
    }
}
