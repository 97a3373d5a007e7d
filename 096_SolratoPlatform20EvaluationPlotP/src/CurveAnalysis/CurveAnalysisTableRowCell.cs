/*
 * One cell of the curve-analysis table, pairing a column with a point source. The column reads and
 * writes the underlying value; the cell formats numeric values for display and for the clipboard,
 * parses edits back to a double, and orders cells by a natural sort of their raw values. Pasting
 * does nothing.
 */
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Chart;
using System;
using System.Globalization;
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis
{
    public class CurveAnalysisTableRowCell: IMappedValueContainer
    {
        private readonly ICurveAnalysisPointSource _pointSource;
        private readonly ICurveAnalysisColumn _column;

        public CurveAnalysisTableRowCell(ICurveAnalysisColumn column,
                                         ICurveAnalysisPointSource pointSource)
        {
            _pointSource = pointSource;
            _column = column;
        }

        public object Value()
        {
            return TableValueConvert(ModelValue());
        }

        private object ModelValue()
        {
            return _column.ValueFor(_pointSource);
        }

        public object CopyToClipboardValue()
        {
            return Value();
        }

        public void ClipboardPaste(string value)
        { }

        public bool SetValue(object value)
        {
            if (value == null)
                return false;

            // Parses with the current culture and allows only a leading sign and a decimal point.
            // Thousands separators or an exponent such as "1e3" fail, and the edit returns false
            // without reaching the column.
            if (double.TryParse(value.ToString(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out var d))
                return _column.SetValueFor(_pointSource, Convert.ToDouble(d));

            return false;
        }

        private object TableValueConvert(object value)
        {
            // Non-numeric columns and null values pass through unchanged. Numeric values are
            // converted with the invariant culture and then formatted by the column's format type.
            if (!IsNumeric || value == null)
                return value;
            return CurveAnalysisValueDisplay.TableValueDouble2String(Convert.ToDouble(value, CultureInfo.InvariantCulture), _column.ValueFormatType);
        }

        public bool IsNumeric => _column.IsNumeric;

        public int CompareTo(CurveAnalysisTableRowCell other)
        {
            if (ReferenceEquals(this, other))
                return 0;

            // Compares the raw model values rather than the formatted strings, and any cell sorts
            // after null.
            return other == null ? 1 : NaturalSortComparer.Default.Compare(ModelValue(), other.ModelValue());
        }
    }
}
