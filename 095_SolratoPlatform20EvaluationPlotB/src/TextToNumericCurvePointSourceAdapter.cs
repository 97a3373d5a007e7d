/*
 * Turns a column's text values into numeric codes so they can be handled as a numeric curve point
 * source. The constructor collects distinct uppercased strings in order of first appearance across
 * the given curves, and each curve gets its string's 1-based position. A null value becomes an
 * empty string and gets its own code.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class TextToNumericCurvePointSourceAdapter : ICurvePointSource
    {
        public bool IsNumeric => true;
        public ValueFormatType ValueFormatType => ValueFormatType.ThreeDigitsFixedPointOrScientific;

        private readonly IDictionary<ICurveModel, double> _data = new Dictionary<ICurveModel, double>();

        public TextToNumericCurvePointSourceAdapter(ICurvePointSource column, IList<ICurveModel> allCurves)
        {
            var distinctTextValues =
                allCurves.Select(c => StringValue(column, c))
                    .Distinct()
                    .ToList();

            foreach (var curve in allCurves)
            {
                var text = StringValue(column, curve).ToUpper(System.Globalization.CultureInfo.CurrentCulture);
                // For values "a", null, "A", "b" the list is ["A", "", "B"], giving codes 1, 2, 1,
                // 3.
                var intValue = distinctTextValues.IndexOf(text) + 1;
                _data[curve] = intValue;
            }
        }

        protected static string StringValue(ICurvePointSource column, ICurveModel curve)
        {
            return column.ValueFor(curve)?.ToString().ToUpper(System.Globalization.CultureInfo.CurrentCulture) ?? "";
        }

        public object ValueFor(ICurveModel curve)
        {
            // The dictionary indexer throws KeyNotFoundException for a curve that was not passed
            // to the constructor.
            return _data[curve];
        }
    }
}
