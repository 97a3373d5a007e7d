/*
 * Reads the linear regression standard deviation of one report point from a curve, for display in
 * four-digit fixed-point or scientific format.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource
{
    using System;
    using Common;
    using CurveLogic;
    using DataModels;

    public class LrsdReportPointSource : ReportPointSource
    {
        public override ValueFormatType ValueFormatType => ValueFormatType.FourDigitsFixedPointOrScientific;

        public LrsdReportPointSource(ReportPointDataModelKey reportPoint)
            : base(reportPoint, ResponseType.Lrsd)
        {
        }

        /// <summary>
        /// Returns null when the curve has no report point for the key. Otherwise the value comes
        /// back boxed as object. A null curve throws.
        /// </summary>
        public override object ValueFor(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            return curve.ReportPoints.GetReportPoint(ReportPoint)?.LinearRegressionStandardDeviation;
        }
    }
}
