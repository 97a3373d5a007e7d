using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource
{
    /// <summary>
    /// Provides numeral or string value for a curve, such as AbsoluteResponse.
    /// Following format is expected (described in backus-naur-form):
    ///  number := integer | fractional | exponential
    ///  integer := digit | '-' digit | '+' digit | integer digit
    ///  fractional := integer '.' | integer '.' digit | '.' digit | fractional digit
    ///  exponential := integer | fractional)('e'|'E')('+'|'-')('0'|'1'|'2'|'3'|'4'|'5'|'6'|'7'|'8'|'9')
    ///  digit :=('0'|'1'|'2'|'3'|'4'|'5'|'6'|'7'|'8'|'9')
    /// </summary>
    public interface ICurvePointSource
    {
        /// <summary>
        /// Gets a value indicating whether this instance is numeric.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is numeric; otherwise, <c>false</c>.
        /// </value>
        bool IsNumeric { get; }

        /// <summary>
        /// Gets the type of the value format.
        /// </summary>
        /// <value>
        /// The type of the value format.
        /// </value>
        ValueFormatType ValueFormatType { get; }

        /// <summary>
        /// Calculate value for the curve this point source produce.
        /// </summary>
        /// <param name="curve">The curve to calculate for.</param>
        /// <returns>
        ///  Value for curve as double or string depenting on value for IsNumber() 
        ///  Returns null if value is unavailable for curve.        /// </returns>
        object ValueFor(ICurveModel curve);
    }
}
