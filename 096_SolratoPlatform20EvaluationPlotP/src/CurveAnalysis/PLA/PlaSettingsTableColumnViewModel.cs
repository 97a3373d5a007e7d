/*
 * Describes one column of the PLA settings table. The header comes from the row view model's
 * mapping, and no minor header is given. Cell lookup and sorting both build a cell from this
 * column and a row's model.
 */
using System;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.PLA
{
	public class PlaSettingsTableColumnViewModel : CurveAnalysisTableColumnBaseViewModel
	{
		/// <summary>
		/// Only numeric columns can be edited.
		/// </summary>
		public bool IsEditable => Column.IsNumeric;

		private readonly PlaSettingsCellValueExtractor _plaSettingsCellValue;
		
		public PlaSettingsTableColumnViewModel(ICurveAnalysisColumn column) : base(column, PlaSettingsTableRowViewModel.ColumnTypeToHeaderName(column))
		{
			_plaSettingsCellValue = row => new CurveAnalysisTableRowCell(column, row.Model);
		}

		public IMappedValueContainer CellFor(PlaSettingsTableRowViewModel row)
		{
			return _plaSettingsCellValue(row);
		}
		
		/// <summary>
		/// Both arguments must be PlaSettingsTableRowViewModel or the cast throws.
		/// </summary>
		public override int Compare(object x, object y)
		{
			var xCell = _plaSettingsCellValue((PlaSettingsTableRowViewModel)x);
			var yCell = _plaSettingsCellValue((PlaSettingsTableRowViewModel)y);

			return xCell.CompareTo(yCell);
		}
	}
}
