/*
 * Drives a dashboard element that shows a kinetics sample chart and an affinity chart, together
 * with fit-value texts and chart-setting tabs. Display toggles write into the shared
 * KineticsAffinityModel and then ask the callback to redraw the charts. PopulateCharts draws a
 * series into both charts and stores why each chart may be empty, and that reason takes the place
 * of the fit text. A synchronizer keeps the Rmax-expected toggle in step with the thumbnails in
 * both directions. Dispose releases the chart view models and drops the event subscription.
 */
using System.Collections.Generic;
using System.Windows;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Resources.Components;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
	/// <summary>
	/// The instance passes itself as the ISampleChartRangesCallback when it builds
	/// SampleChartRanges, so range edits reach the callback through the forwarding methods below.
	/// </summary>
	public class DashboardSensorgramsViewModel : DashboardElementContentViewModelBase, ISampleChartRangesCallback
	{
		// Constructor & Fields

		private readonly KineticsAffinityModel _model;
		private readonly IDashboardSensorgramsViewModelCallback _callback;
		private readonly IShowRmaxExpectedAndExtraCurvesSynchronizer _showRmaxExpectedAndExtraCurvesSynchronizer;
		private bool _disposed;
		private int _selectedSampleChartSettingTab;
		/// <summary>
		/// Only PopulateCharts sets these two fields. Any value other than None makes the matching
		/// FitValues property show the reason text instead of the fit results.
		/// </summary>
		private ChartEmptyReason _kineticsChartEmptyReason;
		private ChartEmptyReason _affinityChartEmptyReason;

		public DashboardSensorgramsViewModel(DashboardElementGuiStateModel guiState, KineticsAffinityModel model, EvaluationCurveChartViewModel sampleChartViewModel, EvaluationPointChartViewModel affinityChartViewModel, MarkerAssignmentViewModel affinityMarkerAssignmentViewModel, IDashboardSensorgramsViewModelCallback callback, string evalItemName, IHelpManager help, KineticsAffinityFeatureAvailability featureAvailability, IExpectedRmaxViewModel expectedRmaxViewModel, IShowRmaxExpectedAndExtraCurvesSynchronizer showRmaxExpectedAndExtraCurvesSynchronizer)
			: base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
		{
			_model = model;
			_callback = callback;
			_showRmaxExpectedAndExtraCurvesSynchronizer = showRmaxExpectedAndExtraCurvesSynchronizer;
			ExpectedRmaxViewModel = expectedRmaxViewModel;
			IsExtrapolatedCurvesAvailable = featureAvailability.IsExtrapolatedCurvesAvailable;
			IsExpectedRmaxCurvesAvailable = featureAvailability.IsExpectedRmaxCurvesAvailable;
			SampleChartViewModel = sampleChartViewModel;
			// SampleChartRanges needs SampleChartViewModel, so SampleChartViewModel must be
			// assigned before this line runs.
			SampleChartRanges = new SampleChartRangesViewModel(_model.SampleChartRanges, SampleChartViewModel, this, _model.GxPFeature);
			AffinityChartViewModel = affinityChartViewModel;
			MarkerAssignmentViewModel = affinityMarkerAssignmentViewModel;
			// This subscription is removed in Dispose. Without that, the synchronizer would keep
			// this view model alive and keep calling into it.
			_showRmaxExpectedAndExtraCurvesSynchronizer.ThumbnailsChanged += OnShowRmaxExpectedAndExtraCurvesThumbnailsChanged;
		}

		private void OnShowRmaxExpectedAndExtraCurvesThumbnailsChanged(object sender, ShowRmaxExpectedAndExtraCurvesSynchronizerEventArgs e)
		{
			// The value goes through the property setter, so a thumbnail change also redraws the
			// charts and echoes back through RaiseSensorgramChanged. The setter's equality guard
			// ends that round trip once both sides hold the same value.
			ShowRmaxExpectedAndExtraCurves = e.NewValue;
		}

		// Methods, Properties

		public EvaluationCurveChartViewModel SampleChartViewModel { get; }
		public ChartSettingsViewModel SamplesChartSettingsViewModel => SampleChartViewModel.ChartSettings;
		public ChartCaptionViewModel SamplesChartCaptionViewModel => SampleChartViewModel.CaptionViewModel;
		public EvaluationPointChartViewModel AffinityChartViewModel { get; }
		public ChartSettingsViewModel AffinityChartSettingsViewModel => AffinityChartViewModel.ChartSettings;
		public ChartCaptionViewModel AffinityChartCaptionViewModel => AffinityChartViewModel.CaptionViewModel;
		public SampleChartRangesViewModel SampleChartRanges { get; }
		public MarkerAssignmentViewModel MarkerAssignmentViewModel { get; }
		public IExpectedRmaxViewModel ExpectedRmaxViewModel { get; }

		public bool IsChartSettingsExpanded { get; set; }

		public GridLength KineticsChartWidth { get; set; } = new GridLength(1, GridUnitType.Star);

		public int SelectedSampleChartSettingTab
		{
			get
			{
				return _selectedSampleChartSettingTab;
			}
			set
			{
				// Negative indices are ignored and the previous tab stays selected. For example, a
				// -1 from a tab control with no selection changes nothing.
				if (value < 0)
					return;

				_selectedSampleChartSettingTab = value;
				// Only index 2 marks the ranges view as selected. Every other index clears it.
				SampleChartRanges.IsSelected = _selectedSampleChartSettingTab == 2;
				// Each tab change restores the full view, unless the user has zoomed in.
				SampleChartViewModel.ChartSettings.ZoomOutIfNotZoomed();
			}
		}

		public int SelectedAffinityChartSettingTab { get; set; }

		public VerticalSplitMode KineticsAffinityChartsSplitMode
		{
			get
			{
				// The Kinetics and Affinity purposes both give (true, true). KineticsAffinity
				// gives (true, false), and any other purpose gives (false, false).
				if (_callback.KineticsAffinityPurpose == KineticsAffinityPurpose.Kinetics)
					return new VerticalSplitMode(true, true);
				if (_callback.KineticsAffinityPurpose == KineticsAffinityPurpose.Affinity)
					return new VerticalSplitMode(true, true);
				return new VerticalSplitMode(_callback.KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity, false);
			}
		}

		public string FitValuesKinetics
		{
			get
			{
				// With no selected series, the text is empty and no empty-chart reason is shown.
				if (_model.LastSelectedSeriesModel == null)
					return string.Empty;

				// A non-None empty reason takes priority over the fit results of the current
				// kinetics fit model.
				return KineticsChartEmptyReason != ChartEmptyReason.None 
					? ChartEmptyReasonTexts.GetText(KineticsChartEmptyReason) 
					: FitValues(_model.LastSelectedSeriesModel.CurrentFitModelKinetics);
			}
		}

		public string FitValuesAffinity
		{
			get
			{
				if (_model.LastSelectedSeriesModel == null)
					return string.Empty;

				return AffinityChartEmptyReason != ChartEmptyReason.None 
					? ChartEmptyReasonTexts.GetText(AffinityChartEmptyReason) 
					: FitValues(_model.LastSelectedSeriesModel.CurrentFitModelAffinity);
			}
		}

		private ChartEmptyReason KineticsChartEmptyReason
		{
			get => _kineticsChartEmptyReason;
			set
			{
				// Change notifications fire only on a real change, even though PopulateCharts
				// assigns this property on every redraw.
				if (value == _kineticsChartEmptyReason)
					return;
				_kineticsChartEmptyReason = value;
				UpdateFitMessageDisplay();
			}
		}

		private ChartEmptyReason AffinityChartEmptyReason
		{
			get => _affinityChartEmptyReason;
			set
			{
				if (value == _affinityChartEmptyReason)
					return;
				_affinityChartEmptyReason = value;
				UpdateFitMessageDisplay();
			}
		}

		public bool IsAffinityXAxisLogarithmicScale
		{
			get => AffinityChartSettingsViewModel.XAxis.IsLogarithmic;
			set
			{
				// The axis is updated first, then the callback learns the new scale, then bindings
				// refresh. ThumbnailLogScaleChanged skips the callback step.
				if (value == AffinityChartSettingsViewModel.XAxis.IsLogarithmic)
					return;

				AffinityChartSettingsViewModel.XAxis.IsLogarithmic = value;
				_callback.IsAffinityXAxisLogarithmicScaleChanged(value);
				RaisePropertyChanged(() => IsAffinityXAxisLogarithmicScale);
			}
		}

		public bool ShowSteadyStateAffinityLine
		{
			get => _model.ShowSteadyStateAffinityChartLine;
			set
			{
				// The model holds the flag. UpdateCharts redraws from the model, so the model has
				// to be written before that call.
				if (value == _model.ShowSteadyStateAffinityChartLine)
					return;

				_model.ShowSteadyStateAffinityChartLine = value;
				_callback.UpdateCharts();
				RaisePropertyChanged(() => ShowSteadyStateAffinityLine);
			}
		}

		public bool ExtrapolateAffinityCurves
		{
			get => _model.ExtrapolateAffinityCurves;
			set
			{
				if (value == _model.ExtrapolateAffinityCurves)
					return;

				_model.ExtrapolateAffinityCurves = value;
				_callback.UpdateCharts();
				RaisePropertyChanged(() => ExtrapolateAffinityCurves);
			}
		}

		public bool ShowRmaxExpectedAndExtraCurves
		{
			get => _model.ShowRmaxExpectedAndExtraCurves;
			set
			{
				if (value == _model.ShowRmaxExpectedAndExtraCurves)
					return;

				_model.ShowRmaxExpectedAndExtraCurves = value;
				_callback.UpdateCharts();
				RaisePropertyChanged(() => ShowRmaxExpectedAndExtraCurves);

				// After the local redraw, the new value is pushed to the thumbnails through the
				// synchronizer.
				_showRmaxExpectedAndExtraCurvesSynchronizer.RaiseSensorgramChanged(value);
			}
		}

		public SeriesModel LastSelectedSeriesModel => _model.LastSelectedSeriesModel;

		public IEnumerable<KinCurveModel> SelectedSampleCurves
		{
			get => _model.SelectedSampleCurves;
			set => _model.SelectedSampleCurves = value;
		}

		public IEnumerable<SeriesModel> AllSeriesModels => _model.VisibleAndHiddenSeriesModels;
		public IEnumerable<SeriesModel> SelectedSeriesModels => _callback.SelectedSeriesModels;

		public bool IsExtrapolatedCurvesAvailable { get; }
		public bool IsExpectedRmaxCurvesAvailable { get; }

		public bool IsLocked => _model.GxPFeature.IsLocked;

		public bool IsLockable => _model.GxPFeature.IsLockable;

		private static string FitValues(FitModel fitModel)
		{
			// If the display text is null or empty, the result falls back to a message built from
			// the fit results' message and missing parameters.
			var info = FitModelDisplayTexts.GetFittedFitInfoForDisplay(fitModel);
			return string.IsNullOrEmpty(info) ? FitModelMessageTexts.GetText(fitModel.Results.Message, fitModel.Results.MissingParameters) : info;
		}

		/// <summary>
		///  Clears all chart curves
		/// </summary>
		public void ClearCharts()
		{
			SampleChartViewModel.ClearChart();
			AffinityChartViewModel.ClearChart();
		}

		public void ExcludeDataUpdated()
		{
			MarkerAssignmentViewModel.ExcludeDataUpdated();
		}

		public void CurveMarkersUpdated()
		{
			MarkerAssignmentViewModel.CurveMarkersUpdated();
		}

		public void UpdateChartCaptions()
		{
			SampleChartViewModel.CaptionViewModel.UpdateCaption();
			AffinityChartViewModel.CaptionViewModel.UpdateCaption();
		}

		public void RecreateMarkersList()
		{
			MarkerAssignmentViewModel.RecreateMarkersList();
		}

		protected override void Dispose(bool disposing)
		{
			// The guard releases the owned view models only once. The base Dispose is still called
			// on every call.
			if (!_disposed)
			{
				if (disposing)
				{
					// Both settings objects come from the chart view models and are released
					// before the charts themselves.
					SamplesChartSettingsViewModel.Dispose();
					AffinityChartSettingsViewModel.Dispose();
					SampleChartViewModel.Dispose();
					AffinityChartViewModel.Dispose();
					MarkerAssignmentViewModel.Dispose();
					// This undoes the subscription made in the constructor.
					_showRmaxExpectedAndExtraCurvesSynchronizer.ThumbnailsChanged -= OnShowRmaxExpectedAndExtraCurvesThumbnailsChanged;
				}
				_disposed = true;
			}
			base.Dispose(disposing);
		}

		public void UpdateFitMessageDisplay()
		{
			// Both getters recompute their text from the model on each read, so raising both names
			// refreshes the two text displays.
			RaisePropertyChanged(() => FitValuesAffinity);
			RaisePropertyChanged(() => FitValuesKinetics);
		}

		public void UpdateSelectionChanged()
		{
			MarkerAssignmentViewModel.UpdateSelectionChanged();
		}

		public void UpdateWorkspaceAndAllThumbnails()
		{
			_callback.UpdateWorkspaceAndAllThumbnails();
		}

		public void UpdateWorkspaceAndThumbnailsAndRescaleIfNeeded(IEnumerable<SeriesModel> changedSeriesModels)
		{
			_callback.UpdateWorkspaceAndThumbnailsAndRescaleIfNeeded(changedSeriesModels);
		}

		public void RemoveRangesActivatedOrDeactivated()
		{
			SampleChartViewModel.ChartSettings.ZoomOutIfNotZoomed();
		}

		public void FitModelUpdated()
		{
			_callback.FitModelUpdated();
		}

		public void PopulateCharts(SeriesViewModel seriesViewModel, EvaluationCurveChartViewModel residualsChart, EvaluationCurveChartViewModel referencesChart)
		{
			// Each assignment may raise the fit-text notifications through the empty-reason
			// setters. The affinity chart is drawn with the current log-scale, steady-state,
			// extrapolation and Rmax toggle values.
			KineticsChartEmptyReason = seriesViewModel.DisplaySamplesFitsAndResiduals(SampleChartViewModel, residualsChart, referencesChart, seriesViewModel.Model.IsAffinityRangeVisible, _model.IsExcludedDataShown, _model.IsCurveMarkersShown, false);
			AffinityChartEmptyReason = seriesViewModel.DisplayAffinitySamplesAndFits(AffinityChartViewModel, referencesChart, _model.IsExcludedDataShown, _model.IsCurveMarkersShown, IsAffinityXAxisLogarithmicScale, ShowSteadyStateAffinityLine, ExtrapolateAffinityCurves, ShowRmaxExpectedAndExtraCurves);
			// The ranges are refreshed only after the new curves are drawn, and then both charts
			// reset their view unless the user has zoomed.
			SampleChartRanges.Update();
			AffinityChartViewModel.ChartSettings.ZoomOutIfNotZoomed();
			SampleChartViewModel.ChartSettings.ZoomOutIfNotZoomed();
		}

		public void ThumbnailLogScaleChanged()
		{
			// The thumbnail setting is copied straight onto the axis without going through the
			// property setter. That avoids notifying the callback and sending the change back to
			// the thumbnails.
			AffinityChartSettingsViewModel.XAxis.IsLogarithmic = _model.ThumbnailSettings.IsAffinityAndLogarithmicScale;
			RaisePropertyChanged(() => IsAffinityXAxisLogarithmicScale);
		}

		public void UpdateSampleChartRanges()
		{
			SampleChartRanges.Update();
		}

		public void UpdateAtInitialValueChanged()
		{
			UpdateFitMessageDisplay();
			UpdateSampleChartRanges();
		}

		public void UpdateUi()
		{
			// The split mode reads its value from the callback's current purpose, so it is raised
			// here in case that purpose has changed.
			RaisePropertyChanged(() => KineticsAffinityChartsSplitMode);
			UpdateFitMessageDisplay();
			UpdateSampleChartRanges();
		}
	}
}
