/*
 * Adds the epitope binning table to an evaluation item: one column per source in the table model's
 * current columns, then rows for each curve group. Within each group, curves are filtered by
 * marker inclusion and ordered with the dashboard table's column sorters. Any exception is caught
 * and reported in the returned result instead of propagating. Because the table is attached before
 * columns and rows are added, a failure can leave a partly filled table on the item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.EpitopeBinning
{
	static class ExportServiceEpitopeBinningTable
	{
		/// <summary>
		/// Used as the exported table's name.
		/// </summary>
		internal const string EpitopeBinningTableName = "Epitope binning table";

		/// <summary>
		/// The result is marked failed only when an exception is caught, with a fixed summary plus
		/// the exception message.
		/// </summary>
		internal static EvaluationExportResult AddTable(EvaluationItem evalItem, EpitopeBinningViewModel viewModel)
		{
			var epitopeBinningExportResult = new EvaluationExportResult();

			try
			{
				var curveGroupModels = viewModel.Model.GroupingModel.CurveGroups.ToList();

	            IMarkerProvider markerProvider = new MarkerProvider(viewModel.Model.MarkerModel);

				Table epitopeBinningTable = new Table(EpitopeBinningTableName);
				evalItem.Tables.Add(epitopeBinningTable);
				
				// The concentration unit for column names is taken from the curves of every group
				// together.
				EpitopeBinningColumnDisplayNames columnDisplayProvider = new EpitopeBinningColumnDisplayNames(EvaluationManagement.Common.EnumDisplayNames.ConcentrationUnitFor(curveGroupModels.SelectMany(g => g.AllCurves)));

				List<TableColumn> tableColumns = new List<TableColumn>();
				// Materialized once so that the columns and every group's rows use the same source
				// list in the same order.
				var curvePointSources = (GetCurvePointSources(viewModel)).ToList();
				
				tableColumns.AddRange(ExportServiceTableHelper.CreateTableColumns(curvePointSources, columnDisplayProvider));

				epitopeBinningTable.Grid.AddColumns(tableColumns);

				foreach (CurveGroupModel selectedGroup in curveGroupModels)
				{
					// A curve is kept when the marker model includes it or when excluded data is
					// shown, so turning that option on exports every curve. Each kept curve is
					// wrapped in a row view model for sorting.
					var curves = selectedGroup.AllCurves.Where(c => markerProvider.Included(c) || viewModel.IsExcludedDataShown).ToList().Select(c => new EpitopeBinningRowViewModel(c));
					IEnumerable<ICurveModel> orderedCurves = SortCurves(curves, viewModel);
					// Each group's rows carry its group key, and groups are appended in the
					// grouping model's order.
					var rows = ExportServiceTableHelper.GetRows(selectedGroup.GroupKey, orderedCurves, curvePointSources);
					epitopeBinningTable.Grid.AddRows(rows);
				}
			}
			catch (Exception e)
			{
				epitopeBinningExportResult.IsSuccess = false;
				epitopeBinningExportResult.ErrorDescription = "Failed to add epitope binning table";
				epitopeBinningExportResult.ErrorDescriptionDetailed = e.Message;
			}

			return epitopeBinningExportResult;
		}

		/// <summary>
		/// Column order follows the table model's CurrentColumns order.
		/// </summary>
		static IEnumerable<ICurvePointSource> GetCurvePointSources(EpitopeBinningViewModel viewModel)
		{
			var selectedColumns = viewModel.Model.TableModel.CurrentColumns;
			return selectedColumns.Select(c => c.Source);
		}

		/// <summary>
		/// Sorts curves through the dashboard table's column sorters wrapped as a comparer, then
		/// unwraps each row back to its curve. The result is lazy, so sorting happens when the rows
		/// are enumerated.
		/// </summary>
		static IEnumerable<ICurveModel> SortCurves(IEnumerable<EpitopeBinningRowViewModel> curves, EpitopeBinningViewModel viewModel)
		{
			var tableColumnSorters = new ComparerWrapper<EpitopeBinningRowViewModel>(viewModel.DashboardTableViewModel.Table.TableColumnSorters);
			var orderedCurves = curves.OrderBy(c => c, tableColumnSorters).Select(c=>c.Curve);
			return orderedCurves;
		}
	}
}
