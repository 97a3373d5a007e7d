/*
 * Turns a column's values into numbers once, in the constructor, for a fixed list of curves. Each
 * curve's value text is upper-cased and parsed as an integer in the current culture, and NaN is
 * stored when parsing fails. Alongside the numbers it builds deduplicated tick labels that pair
 * each number with its text. ValueFor only looks up the precomputed table.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class IntegerTextToNumericCurvePointSourceAdapter : ICurvePointSource
    {
        public List<KeyValuePair<double, string>> CustomDefinedTickLabels { get; protected set; }

        public bool IsNumeric => true;

        public ValueFormatType ValueFormatType => ValueFormatType.NoDecimals;

        private readonly Dictionary<ICurveModel, double> _data = new Dictionary<ICurveModel, double>();

        public IntegerTextToNumericCurvePointSourceAdapter(ICurvePointSource column, IList<ICurveModel> allCurves)
        {
            ToNumerics(column, allCurves);
        }

        private void ToNumerics(ICurvePointSource column, IList<ICurveModel> curveModels)
        {
            var labels = new List<KeyValuePair<double, string>>();

            foreach (var curveModel in curveModels)
            {
                var valueText = StringValue(column, curveModel).ToUpper(CultureInfo.CurrentCulture);

                // Integer style allows a sign and surrounding whitespace but no decimal point:
                // "12" becomes 12, while "1.5" or an empty value becomes NaN.
                if (!double.TryParse(valueText, NumberStyles.Integer, CultureInfo.CurrentCulture, out var result))
                    result = double.NaN;

                _data[curveModel] = result;
                labels.Add(new KeyValuePair<double, string>(result, valueText));
            }

            // Distinct compares number and text together. Two curves with text "ABC" give one
            // (NaN, "ABC") label, and two curves with text "7" give one (7, "7") label.
            CustomDefinedTickLabels = labels.Distinct().ToList();
        }

        protected static string StringValue(ICurvePointSource column, ICurveModel c)
        {
            return column.ValueFor(c)?.ToString().ToUpper(CultureInfo.CurrentCulture) ?? "";
        }

        public object ValueFor(ICurveModel curve)
        {
            // Throws KeyNotFoundException for a curve that was not in the constructor's list.
            return _data[curve];
        }
    }
}
