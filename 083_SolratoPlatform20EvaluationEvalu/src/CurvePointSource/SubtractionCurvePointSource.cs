using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource
{
    /// <summary>
    /// Curve point source for SubtractionCurveModel curves.
    /// </summary>
    public class SubtractionCurvePointSource : ICurvePointSource
    {
        /// <summary>
        /// Whether or not this is a numeric source.
        /// </summary>
        public bool IsNumeric => false;

        /// <summary>
        /// The <see cref="ValueFormatType"/>.
        /// </summary>
        public ValueFormatType ValueFormatType => ValueFormatType.Text;

        /// <summary>
        /// The value for curve.  Returns the subtracted curve information for SubtractionCurveModel curves, and an empty string for other types of curves.
        /// </summary>
        /// <param name="curve">Curve model.</param>
        /// <returns>Result for curve for this source.</returns>
        public object ValueFor(ICurveModel curve)
        {
            // Non-subtraction curves and null input both fall through to this empty string rather
            // than throwing, so the column stays blank for them.
            string result = string.Empty;

            var subtractionCurve = curve as SubtractionCurveModel;

            if (subtractionCurve != null)
            {
                // Ordering by cycle number keeps the listed subtracted curves stable regardless of
                // the order the relationship stores them in; an empty list yields an empty string.
                result = string.Join(", ", subtractionCurve.SubtractionCurveRelationships.SubtractionCurves
                    .OrderBy(i => i.CurveOrigin.CycleNumber)
                    .Select(CurveIdentifierStringProvider.SemicolonCurveInfoOmitRunNumberForSingleRun));
            }

            return result;
        }
    }
}
