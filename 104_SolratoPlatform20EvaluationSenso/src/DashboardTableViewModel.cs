/*
 * Hosts the sensorgram table inside a dashboard element and owns the inner
 * SensorgramTableViewModel that does the table work. The constructor builds that view model
 * together with a column sorter, a column calculator and column display names, which depend on the
 * concentration unit of the current curves. UpdateAfterFilterChange rebuilds the whole inner view
 * model from the shared models and raises PropertyChanged so bindings switch to the new instance.
 * The other methods pass change notifications to the current instance, and Dispose releases it.
 */
using System.Collections;
using System.Collections.Generic;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Resources.DataGridSorting;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels
{
	public class DashboardTableViewModel : DashboardElementContentViewModelBase
	{
		private readonly CurveFilterModel _curveFilterModel;
		private readonly SensorgramTableModel _sensorgramTableModel;
		private readonly CurveMarkerAssignmentModel _sampleChartMarkerAssignmentModel;
		private readonly IGxPFeature _gxPFeature;
		private readonly IShowHideMarkersCallback _showHideMarkersCallback;
		private readonly IDialogService _dialogService;
		private readonly IAllCurvesCallback _allCurvesCallback;

		public DashboardTableViewModel(DashboardElementGuiStateModel guiState, CurveFilterModel curveFilterModel, SensorgramTableModel sensorgramTableModel, CurveMarkerAssignmentModel sampleChartMarkerAssignmentModel, IGxPFeature gxPFeature, IShowHideMarkersCallback showHideMarkersCallback, string evalItemName, IHelpManager help, IDialogService dialogService, IAllCurvesCallback allCurvesCallback) : base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
		{
			_curveFilterModel = curveFilterModel;
			_sensorgramTableModel = sensorgramTableModel;
			_sampleChartMarkerAssignmentModel = sampleChartMarkerAssignmentModel;
			_gxPFeature = gxPFeature;
			_showHideMarkersCallback = showHideMarkersCallback;
			_dialogService = dialogService;
			_allCurvesCallback = allCurvesCallback;
			// The unit comes from the full curve set at construction time and stays fixed in the
			// display names until UpdateAfterFilterChange builds new ones.
			var concentrationUnit = EnumDisplayNames.ConcentrationUnitFor(allCurvesCallback.GetAllCurves());
			var displayNames = new SensorgramCurvePointSourceDisplayNames(concentrationUnit);
			// The sorter casts each column to CurvePointSourceTableColumnViewModel to get its
			// point source, so sorting by a column of any other type throws InvalidCastException.
			var columnSorter = new SequentialDataGridSorter(column => new CurveSourceComparer(((CurvePointSourceTableColumnViewModel)column).PointSource));
			// The calculator is created first because the table view model's constructor takes it,
			// and its TableModel is only set after the table exists; dropping the assignment below
			// leaves the calculator without a table.
			var columnCalculatorViewModel = new ColumnCalculatorTableViewModel(new CalculationDialogModel(sensorgramTableModel), gxPFeature, dialogService, displayNames);
			SensorgramTableViewModel = new SensorgramTableViewModel(sensorgramTableModel, curveFilterModel, sampleChartMarkerAssignmentModel, showHideMarkersCallback, gxPFeature, displayNames, columnSorter, columnCalculatorViewModel);
			columnCalculatorViewModel.TableModel = SensorgramTableViewModel;
		}

		public SensorgramTableViewModel SensorgramTableViewModel { get; set; }

		public void UpdateAfterFilterChange()
		{
			// The shared table model is given the current curves before anything else, so the
			// rebuilt view model starts from the filtered set.
			_sensorgramTableModel.UpdateCurves(_allCurvesCallback.GetAllCurves());
			var concentrationUnit = EnumDisplayNames.ConcentrationUnitFor(_allCurvesCallback.GetAllCurves());
			var displayNames = new SensorgramCurvePointSourceDisplayNames(concentrationUnit);
			var columnSorter = new SequentialDataGridSorter(column => new CurveSourceComparer(((CurvePointSourceTableColumnViewModel)column).PointSource));
			var columnCalculatorViewModel = new ColumnCalculatorTableViewModel(new CalculationDialogModel(_sensorgramTableModel), _gxPFeature, _dialogService, displayNames);
			// The old instance is disposed before being replaced, and the same shared models and
			// callbacks are handed to the new one.
			SensorgramTableViewModel.Dispose();
			SensorgramTableViewModel = new SensorgramTableViewModel(_sensorgramTableModel, _curveFilterModel, _sampleChartMarkerAssignmentModel, _showHideMarkersCallback, _gxPFeature, displayNames, columnSorter, columnCalculatorViewModel);
			columnCalculatorViewModel.TableModel = SensorgramTableViewModel;
			// Without this notification, views bound to SensorgramTableViewModel would keep
			// showing the disposed instance.
			RaisePropertyChanged(() => SensorgramTableViewModel);
		}

		/// <summary>
		/// This method and the ones after it only forward to whatever SensorgramTableViewModel
		/// currently holds, so after a filter change they reach the rebuilt instance.
		/// </summary>
		internal void UpdateRows()
		{
			SensorgramTableViewModel.UpdateRows();
		}

		internal void UpdateAfterVariableChanges()
		{
			SensorgramTableViewModel.UpdateAvailableUserDefinedVariableColumns();
		}

		internal void UpdateAfterExcludedDataVisibleChanged()
		{
			SensorgramTableViewModel.UpdateAfterExcludedDataVisibleChanged();
		}

		internal void SelectedVariableInjectChanged(InjectionTypeAndIndexAndSubInjectionModel injection)
		{
			SensorgramTableViewModel.SelectedVariableInjectChanged(injection);
		}

		internal void ShowBlankSubtractionColumn()
		{
			SensorgramTableViewModel.ShowBlankSubtractionColumn();
		}
		internal void ExcludeChanged(System.Collections.Generic.IEnumerable<IKey> curveKeys)
		{
			SensorgramTableViewModel.ExcludeChanged(curveKeys);
		}

		internal void MarkersChanged(IEnumerable<IKey> curveKeys)
		{
			SensorgramTableViewModel.MarkersChanged(curveKeys);
		}

		internal void MarkerDefinitionsChanged()
		{
			SensorgramTableViewModel.MarkerDefinitionsChanged();
		}

		/// <summary>
		/// Ensures the inner view model is disposed only once, even if Dispose is called
		/// repeatedly.
		/// </summary>
		private bool _disposed = false;

		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					SensorgramTableViewModel.Dispose();
				}
				_disposed = true;
			}
			// The base class is called on every call, including calls made after this object is
			// already disposed.
			base.Dispose(disposing);
		}
	}
}
