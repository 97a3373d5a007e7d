/*
 * A read-only table cell bound to one curve. The value provider pulls a comparable value from the
 * curve, and the formatter turns that value into what is displayed. Comparisons use the raw value.
 * Edits and pastes are ignored.
 */
using System;
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels
{
	public class DynamicTableCellViewModel : PropertyChangedNotifier, IMappedValueContainer
	{
		private readonly ICurveModel _curve;
		private readonly Func<CellFormatter> _formatterProvider;
		private readonly CellValueProvider _valueProvider;
		private CellFormatter _formatter;

		public bool IsNumeric { get; }

		public DynamicTableCellViewModel(ICurveModel curve, Func<CellFormatter> cellFormatterProvider, bool isNumeric, CellValueProvider valueProvider)
		{
			_curve = curve;
			_formatterProvider = cellFormatterProvider;
			IsNumeric = isNumeric;
			_valueProvider = valueProvider;
		}

		public DynamicTableCellViewModel(ICurveModel curve, CellFormatter cellFormatter, bool isNumeric, CellValueProvider valueProvider)
		{
			_curve = curve;
			_formatter = cellFormatter;
			_valueProvider = valueProvider;
			IsNumeric = isNumeric;
		}

		public object Value()
		{
			// With the Func constructor the formatter is created on the first Value call and then
			// cached, while the other constructor supplies it up front.
			if (_formatter == null)
			{
				_formatter = _formatterProvider?.Invoke();
			}
			return _formatter(ModelValue());
		}

		private IComparable ModelValue()
		{
			return _valueProvider(_curve);
		}

		public object CopyToClipboardValue()
		{
			return Value();
		}

		public void ClipboardPaste(string value)
		{
		}

		public bool SetValue(object value)
		{
			return false;
		}

		public int CompareTo(DynamicTableCellViewModel other)
		{
			if (ReferenceEquals(this, other))
			{
				return 0;
			}
			if (other == null)
			{
				return 1;
			}
			// Compares the raw provider values rather than the formatted output, and a non-null
			// cell ranks above a null one.
			return NaturalSortComparer.Default.Compare(ModelValue(), other.ModelValue());
		}
	}
}
