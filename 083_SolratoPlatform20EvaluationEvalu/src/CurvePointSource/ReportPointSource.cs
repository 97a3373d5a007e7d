using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource
{
    /// <summary>
    /// Base class for report point sources.
    /// </summary>
    public abstract class ReportPointSource : ICurvePointSource
    {
        /// <summary>
        /// The <see cref="ValueFor"/>
        /// </summary>
        public abstract object ValueFor(ICurveModel curve);

        /// <summary>
        /// The underlying report point value.
        /// </summary>
        public ReportPointDataModelKey ReportPoint { get; }

        /// <summary>
        /// The underlying reports point's response type.
        /// </summary>
        public ResponseType ResponseType { get; }

        /// <summary>
        /// Whether or not this is a numeric source.  Returns true for a report point source, which is always a single, non-null double.
        /// </summary>
        public bool IsNumeric => true;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportPointSource"/> class.
        /// </summary>
        /// <param name="reportPoint">Report point.</param>
        /// <param name="responseType">Response type.</param>
        /// <exception cref="ArgumentNullException"><paramref name="reportPoint"/> is null.</exception>
        protected ReportPointSource(ReportPointDataModelKey reportPoint, ResponseType responseType)
        {
            // Equality and hashing rely on ReportPoint, so a null key is rejected here instead of
            // at comparison time.
            if (reportPoint == null)
            {
                throw new ArgumentNullException(nameof(reportPoint));
            }

            this.ReportPoint = reportPoint;
            this.ResponseType = responseType;
        }

        /// <summary>
        /// The <see cref="ValueFormatType"/>.
        /// </summary>
        public virtual ValueFormatType ValueFormatType => ValueFormatType.OneDecimal;

        /// <summary>
        /// Checks equality of this object to another.
        /// </summary>
        /// <param name="other">Reference object.</param>
        /// <returns>True if equal; false otherwise.</returns>
        protected bool Equals(ReportPointSource other)
        {
            if (other == null)
            {
                return false;
            }

            // Only the report point key is compared; ResponseType is not, but the runtime type
            // check in Equals(object) already separates absolute, relative and slope sources built
            // from the same key.
            return Equals(this.ReportPoint, other.ReportPoint);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            // Exact type match is required so that, for example, an absolute and a relative source
            // on the same report point are never equal even though they share the key.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((ReportPointSource)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hash uses only ReportPoint, matching Equals; the null branch cannot be reached
            // through the constructor but keeps the hash defined.
            return (ReportPoint != null ? ReportPoint.GetHashCode() : 0) * 397;
        }
    }

    /// <summary>
    /// Absolute report point source
    /// </summary>
    public class AbsoluteReportPointSource : ReportPointSource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AbsoluteReportPointSource"/> class.
        /// </summary>
        public AbsoluteReportPointSource(ReportPointDataModelKey reportPoint) : base(reportPoint, ResponseType.AbsoluteResponse) { }

        /// <inheritdoc />
        public override object ValueFor(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            // A null curve is rejected before the ReportPoints lookup instead of failing later
            // with a less specific exception.
            return curve.ReportPoints.AbsoluteResponse(ReportPoint);
        }
    }

    /// <summary>
    /// Relative report point source.
    /// </summary>
    public class RelativeReportPointSource : ReportPointSource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RelativeReportPointSource"/> class.
        /// </summary>
        public RelativeReportPointSource(ReportPointDataModelKey reportPoint) : base(reportPoint, ResponseType.RelativeResponse) { }

        /// <inheritdoc />
        public override object ValueFor(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            return curve.ReportPoints.RelativeResponse(ReportPoint);
        }
    }

    /// <summary>
    /// Slope report point source.
    /// </summary>
    public class SlopeReportPointSource : ReportPointSource
    {
        /// <summary>
        /// The <see cref="ValueFormatType"/>.
        /// </summary>
        public override ValueFormatType ValueFormatType => ValueFormatType.FourDigitsFixedPointOrScientific;

        /// <summary>
        /// Initializes a new instance of the <see cref="SlopeReportPointSource"/> class.
        /// </summary>
        /// <param name="reportPoint">Report point.</param>
        public SlopeReportPointSource(ReportPointDataModelKey reportPoint) : base(reportPoint, ResponseType.Slope) { }

        /// <inheritdoc />
        public override object ValueFor(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            // Slope values can be very small or large, which is why this source overrides the
            // format to fixed point or scientific.
            return curve.ReportPoints.Slope(ReportPoint);
        }
    }
}
