/*
 * Describes one column of the PLA results table. Its main and minor headers come from the row view
 * model's static mappings. Cell lookup and sorting both go through a delegate that builds a cell
 * from this column and a row's model.
 */
using System;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.PLA
{
	public class PlaResultsTableColumnViewModel : CurveAnalysisTableColumnBaseViewModel
	{
		private readonly PlaResultsCellValueExtractor _plaResultsCellValue;

		public PlaResultsTableColumnViewModel(ICurveAnalysisColumn column)
			: base(column,
				PlaResultsTableRowViewModel.ColumnTypeToHeaderName(column),
				PlaResultsTableRowViewModel.MinorColumnTypeToHeaderName(column))
		{
			_plaResultsCellValue = row => new CurveAnalysisTableRowCell(column, row.Model);
		}

		public IMappedValueContainer CellFor(PlaResultsTableRowViewModel row)
		{
			return _plaResultsCellValue(row);
		}
		
		/// <summary>
		/// Both arguments must be PlaResultsTableRowViewModel or the cast throws; the cells are
		/// rebuilt on every comparison.
		/// </summary>
		public override int Compare(object x, object y)
		{
			var xCell = _plaResultsCellValue((PlaResultsTableRowViewModel)x);
			var yCell = _plaResultsCellValue((PlaResultsTableRowViewModel)y);

			return xCell.CompareTo(yCell);
		}
	}
}
