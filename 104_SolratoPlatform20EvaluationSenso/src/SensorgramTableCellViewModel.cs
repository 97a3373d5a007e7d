/*
 * A single read-only table cell whose value is produced by its column for one curve. Copying
 * returns the same value, paste is declined and ignored, and writing throws.
 */
using System;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels
{
	public class SensorgramTableCellViewModel : PropertyChangedNotifier, IMappedValueContainer
	{
		private readonly CurvePointSourceTableColumnViewModel _column;
		private readonly ICurveModel _curve;

		public bool IsNumeric => _column.IsNumeric;

		public SensorgramTableCellViewModel(CurvePointSourceTableColumnViewModel column, ICurveModel curve)
		{
			_column = column;
			_curve = curve;
		}

		/// <summary>
		/// The value is recomputed from the column on every call and is not cached.
		/// </summary>
		public object Value()
		{
			return _column.ValueFor(_curve);
		}

		public object CopyToClipboardValue()
		{
			return Value();
		}

		/// <summary>
		/// Static and always false, so the grid never offers paste here, and ClipboardPaste does
		/// nothing.
		/// </summary>
		public static bool AcceptsClipboardPaste => false;

		public void ClipboardPaste(string value)
		{
		}

		/// <summary>
		/// Cells cannot be edited, so any write throws NotSupportedException.
		/// </summary>
		public bool SetValue(object value)
		{
			throw new NotSupportedException();
		}
	}
}
