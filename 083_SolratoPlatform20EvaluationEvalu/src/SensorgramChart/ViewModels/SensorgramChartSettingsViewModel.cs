/*
 * Exposes the sensorgram chart's settings panel: it wraps a SensorgramChartSettingsModel and
 * builds child view models for reference lines, marker assignment, report point choices, clipboard
 * and chart ranges from parts of that model. The chart settings, caption and alignments view
 * models are taken ready-made from the caller. Toggling boundary lines fires an update trigger,
 * while toggling injections notifies the adorner callback. Curve selection and value changes are
 * forwarded to the marker assignment view model by handlers attached in the constructor and
 * detached on dispose.
 */
using System;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels.ShowReportPointSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;


namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels
{
	public class SensorgramChartSettingsViewModel : ValidatingViewModel
	{
		private readonly SelectableCurves _curves;
		private readonly IAdornerSettingsChangedCallback _adornerSettingsChangedCallback;
		private bool _isExpanded;
		private readonly IGxPFeature _gxPFeature;
		private readonly IUpdateModule _updater;
		private bool _disposed;
		private SensorgramChartSettingsModel Model { get; }
		public ChartSettingsViewModel ChartSettingsViewModel { get; private set; }
		public ChartClipboardViewModel ChartClipboardViewModel { get; }
		public ChartCaptionViewModel ChartCaptionViewModel { get; private set; }

		/// <summary>
		/// Boundary-line visibility is stored in the model; a real change raises PropertyChanged
		/// and then fires the sensorgram-boundaries trigger, which is skipped when no updater was
		/// supplied.
		/// </summary>
		public bool ShowBoundaryLines
		{
			get => Model.ShowBoundaryLines;
			set
			{
				if (value == Model.ShowBoundaryLines)
				{
					return;
				}

				Model.ShowBoundaryLines = value;
				RaisePropertyChanged(() => ShowBoundaryLines);
				_updater?.Trigger(UpdateChartSettingsTriggers.SensorgramShowBoundariesChanged);
			}
		}

		public bool BoundaryLinesCheckBoxVisible { get; }
		public ReferenceLineViewModel ReferenceLineViewModel { get; }
		public ShowReportPointChoicesViewModel ShowReportPointChoicesViewModel { get; private set; }
		public SensorgramChartRangesViewModel SensorgramChartRangesViewModel { get; private set; }

		public bool IsReportPointsShown => Model.ShowReportPointChoicesModel.IsReportPointsShown;

		/// <summary>
		/// Setting the current value returns before the busy cursor and the callback, so the
		/// adorner callback only runs on a real change. Unlike ShowBoundaryLines, this setter calls
		/// _adornerSettingsChangedCallback without a null check, so that callback must be supplied.
		/// </summary>
		public bool IsInjectionsShown
		{
			get => Model.IsInjectionsShown;
			set
			{
				if (value == Model.IsInjectionsShown)
				{
					return;
				}

				BusyMouseCursor.Show();
				Model.IsInjectionsShown = value;
				RaisePropertyChanged(() => IsInjectionsShown);
				_adornerSettingsChangedCallback.AdornerSettingsChanged();
			}
		}

		public MarkerAssignmentViewModel MarkerAssignmentViewModel { get; }

		public AlignmentsViewModel AlignmentsViewModel { get; }

		/// <summary>
		/// Has no equality check, so every set shows the busy cursor and is passed on to
		/// SensorgramChartRangesViewModel even when the value is unchanged. It needs that ranges
		/// view model to still be set, and Dispose clears it.
		/// </summary>
		public bool IsExpanded
		{
			set
			{
				BusyMouseCursor.Show();
				_isExpanded = value;
				SensorgramChartRangesViewModel.IsExpanded = value;
			}
			get => _isExpanded;
		}

		public int SelectedChartSettingTab { get; set; }

		public bool IsLocked => _gxPFeature.IsLocked;

		public bool IsLockable => _gxPFeature.IsLockable;


		/// <summary>
		/// The child view models built here all receive the same IGxPFeature instance that IsLocked
		/// and IsLockable read.
		/// </summary>
		public SensorgramChartSettingsViewModel(SensorgramChartSettingsModel model,
			SelectableCurves curves,
			CurveMarkerAssignmentModel markerAssignmentModel,
			IShowHideMarkersCallback showHideExcludedData,
			ClipboardActions chartClipboard,
			ISensorgramChartRangesCallback sensorgramChartRangesCallback,
			IAdornerSettingsChangedCallback adornerSettingsChangedCallback,
			IGxPFeature gxPFeature,
			AlignmentsViewModel alignmentsViewModel,
			ChartSettingsViewModel chartSettingsViewModel,
			ChartCaptionViewModel chartCaptionViewModel,
			IEpitopeBinningSensorgramCallback boundaryCallback,
			bool boundaryLinesCheckBoxVisible,
			IUpdateModule updater)
		{
			Model = model;
			_curves = curves;
			_gxPFeature = gxPFeature;
			_updater = updater;
			_adornerSettingsChangedCallback = adornerSettingsChangedCallback;
			ChartSettingsViewModel = chartSettingsViewModel;
			ReferenceLineViewModel = new ReferenceLineViewModel(ChartSettingsViewModel, Model.ChartSettingsModel, _gxPFeature);
			MarkerAssignmentViewModel = new MarkerAssignmentViewModel(markerAssignmentModel, showHideExcludedData, _gxPFeature);
			ChartCaptionViewModel = chartCaptionViewModel;
			ShowReportPointChoicesViewModel = new ShowReportPointChoicesViewModel(Model.ShowReportPointChoicesModel,
				adornerSettingsChangedCallback, _gxPFeature);
			ChartClipboardViewModel = new ChartClipboardViewModel(chartClipboard);
			SensorgramChartRangesViewModel = new SensorgramChartRangesViewModel(Model.SensorgramChartRangesModel,
				sensorgramChartRangesCallback, _gxPFeature, boundaryCallback);
			AlignmentsViewModel = alignmentsViewModel;
			BoundaryLinesCheckBoxVisible = boundaryLinesCheckBoxVisible;
			// Both curve events go to the same handler. Dispose must remove both handlers, or the
			// curves object keeps a reference to this view model.
			curves.SelectionChanged += UpdateMarkers;
			curves.ValuesChanged += UpdateMarkers;
		}

		public void ExcludeDataUpdated()
		{
			MarkerAssignmentViewModel.ExcludeDataUpdated();
		}

		private void UpdateMarkers(object sender, EventArgs e)
		{
			MarkerAssignmentViewModel.UpdateSelectionChanged();
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<MarkerAssignmentViewModel>k__BackingField",
			Justification = "It is disposed. False warning.")]
		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					_curves.SelectionChanged -= UpdateMarkers;
					_curves.ValuesChanged -= UpdateMarkers;
					ChartSettingsViewModel?.Dispose();
					MarkerAssignmentViewModel.Dispose();
					SensorgramChartRangesViewModel?.Dispose();
				}

				ShowReportPointChoicesViewModel = null;
				ChartSettingsViewModel = null;
				SensorgramChartRangesViewModel = null;
				_disposed = true;
			}

			base.Dispose(disposing);
		}
	}
}
