/*
 * Shows the fit-details dashboard element: sample, blank and parameter tables, plus blanks,
 * residuals and references charts. All of them are built from the shared KineticsAffinityModel and
 * from the callback's last selected series view model. Tables are created on their first update
 * and then refreshed in place. DisposeFitDetailsTables disposes and nulls them, so the next update
 * creates them again. Blank work is tied to the blanks tab (index 3): selecting it, or calling
 * UpdateBlanks or PopulateCharts while it is selected, refills the model's BlanksCurves, the blank
 * table and the blanks chart. A handler on BlanksCurves.SelectionChanged passes selection changes
 * on and is removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ParameterTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class DashboardFitDetailsViewModel : DashboardElementContentViewModelBase
    {
        /// <summary>
        /// Source of curves, series, marker assignments and display flags. Its BlanksCurves
        /// collection also raises the selection event that this class handles.
        /// </summary>
        private readonly KineticsAffinityModel _model;
        /// <summary>
        /// Supplies LastSelectedSeriesViewModel, which is paired with
        /// _model.LastSelectedSeriesModel when building parameter tables and drawing blanks.
        /// </summary>
        private readonly IDashboardFitDetailsViewModelCallback _callback;
        /// <summary>
        /// Guards Dispose so child view models are released only once, even if Dispose runs
        /// repeatedly.
        /// </summary>
        private bool _disposed;
        private int _selectedTabIndex;

        public MarkerAssignmentViewModel SampleTableMarkerAssignmentViewModel { get; }
        public MarkerAssignmentViewModel BlanksChartMarkerAssignmentViewModel { get; }

        public SensorgramTableViewModel SampleTable { get; private set; }
        public SensorgramTableViewModel BlankTable { get; private set; }
        public ParameterTableViewModel ParameterTable { get; private set; }

        public EvaluationCurveChartViewModel BlanksChartViewModel { get; }
        public EvaluationCurveChartViewModel ResidualsChartViewModel { get; }
        public bool IsReferenceSensorgramsAvailable { get; }
        public EvaluationCurveChartViewModel ReferencesChartViewModel { get; }

        public ChartSettingsViewModel BlanksChartSettingsViewModel { get; internal set; }
        public ChartSettingsViewModel ResidualsChartSettingsViewModel { get; internal set; }
        public ChartSettingsViewModel ReferencesChartSettingsViewModel { get; internal set; }
        public ChartCaptionViewModel BlanksChartCaptionViewModel { get; }
        public ChartCaptionViewModel ResidualsChartCaptionViewModel { get; }
        public ChartCaptionViewModel ReferencesChartCaptionViewModel { get; }
        public QualityControlViewModel QualityControlViewModel { get; private set; }

        /// <summary>
        /// Index 3 is the blanks tab. IsBlanksExpandedChanged sets the same literal, so both places
        /// must change together if the tab order changes.
        /// </summary>
        private bool IsBlankSelected => _selectedTabIndex == 3;

        public bool IsTableSettings2Expanded { get; set; }

        /// <summary>
        /// Assigning 3 triggers UpdateBlanks every time, even when 3 was already selected. The
        /// setter raises no change notification of its own.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                _selectedTabIndex = value;
                if (IsBlankSelected)
                {
                    UpdateBlanks();
                }
            }
        }
        public int SelectedResidualChartSettingTab { get; set; }
        public int SelectedReferencesChartSettingTab { get; set; }
        public int SelectedBlanksChartSettingTab { get; set; }

        /// <summary>
        /// Each chart's settings and caption view models are read from the chart view model passed
        /// in, so they refer to that chart's own objects. Dispose later disposes the settings and
        /// the charts separately.
        /// </summary>
        public DashboardFitDetailsViewModel(DashboardElementGuiStateModel guiState, KineticsAffinityModel model,
            EvaluationCurveChartViewModel blankChartViewModel,
            EvaluationCurveChartViewModel residualChartViewModel,
            EvaluationCurveChartViewModel referencesChartViewModel,
            MarkerAssignmentViewModel blanksChartMarkerAssignmentViewModel,
            MarkerAssignmentViewModel sampleTableMarkerAssignmentViewModel,
            QualityControlViewModel qualityControlViewModel,
            IDashboardFitDetailsViewModelCallback callback,
            string evalItemName,
            IHelpManager help,
            KineticsAffinityFeatureAvailability featureAvailability)
            : base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
        {
            _model = model;
            _callback = callback;
            BlanksChartViewModel = blankChartViewModel;
            BlanksChartSettingsViewModel = blankChartViewModel.ChartSettings;
            BlanksChartCaptionViewModel = blankChartViewModel.CaptionViewModel;

            ResidualsChartViewModel = residualChartViewModel;
            ResidualsChartSettingsViewModel = residualChartViewModel.ChartSettings;
            ResidualsChartCaptionViewModel = residualChartViewModel.CaptionViewModel;

            ReferencesChartViewModel = referencesChartViewModel;
            ReferencesChartSettingsViewModel = referencesChartViewModel.ChartSettings;
            ReferencesChartCaptionViewModel = referencesChartViewModel.CaptionViewModel;

            IsReferenceSensorgramsAvailable = featureAvailability.IsReferenceSensorgramsAvailable;

            BlanksChartMarkerAssignmentViewModel = blanksChartMarkerAssignmentViewModel;

            // Kept for the object's lifetime and removed in Dispose(true). While subscribed, the
            // model's event holds a reference to this instance.
            _model.BlanksCurves.SelectionChanged += BlankCurvesSelectionChanged;

            SampleTableMarkerAssignmentViewModel = sampleTableMarkerAssignmentViewModel;
            QualityControlViewModel = qualityControlViewModel;
        }

        /// <summary>
        /// The first call builds the table, including the source curves, marker assignments and
        /// multiple-runs flag, and raises a change so the view binds to it. Later calls pass only
        /// injections, rows and IsSingleChannel, so the other constructor inputs stay fixed until
        /// the table is disposed.
        /// </summary>
        private void UpdateSampleTable()
        {
            if (SampleTable == null)
            {
                SampleTable = new SensorgramTableViewModel(
                    _model.VariableAndResponseInjections,
                    FindSampleCurvesToShow(),
                    _model.SampleCurves,
                    _model.SampleTableMarkerAssignments,
                    _model.IsMultipleRunsEvaluation);
                RaisePropertyChanged(() => SampleTable);
            }
            else
            {
                SampleTable.UpdateTable(_model.VariableAndResponseInjections, FindSampleCurvesToShow(), _model.IsSingleChannel);
            }
        }

        /// <summary>
        /// Disposes the previous table first, then builds a new one. A kinetics fit yields a
        /// series-level table and a per-sensorgram table over _model.SampleCurves. An affinity fit
        /// yields only a series-level table. Any fit that is missing passes null. Example: kinetics
        /// fit only gives (kinetic series table, null, kinetic sensorgram table).
        /// </summary>
        public void UpdateParameterTable()
        {
            DisposeParameterTable();

            SeriesParameterTableViewModel localKineticParameterTable = null;
            SeriesParameterTableViewModel localAffinityParameterTable = null;
            var seriesModel = _model.LastSelectedSeriesModel;
            // Inside both fit branches this value is used without a null check. It must therefore
            // be set whenever the model's selected series has a fit.
            var seriesViewModel = _callback.LastSelectedSeriesViewModel;

            if (seriesModel != null && seriesModel.FitExistsKinetics)
            {
                var fitName = seriesModel.CurrentFitModelKinetics.Settings.Name;
                var fitViewModelKinetics = seriesViewModel.CurrentFitViewModelKinetics;
                // The "\n" puts the label on a second line under the fit name in each table title.
                localKineticParameterTable = fitViewModelKinetics.CreateGlobalParameterTable(fitName + "\nSeries parameters");
                localAffinityParameterTable = fitViewModelKinetics.CreateLocalParameterTable(fitName + "\nSensorgram parameters", _model.SampleCurves);
            }

            SeriesParameterTableViewModel globalAffinityParameterTable = null;
            if (seriesModel != null && seriesModel.FitExistsAffinity)
            {
                var fitName = seriesModel.CurrentFitModelAffinity.Settings.Name;
                globalAffinityParameterTable = seriesViewModel.CurrentFitViewModelAffinity.CreateGlobalParameterTable(fitName + "\nSeries parameters");
            }

            ParameterTable = new ParameterTableViewModel(localKineticParameterTable, globalAffinityParameterTable, localAffinityParameterTable);
            RaisePropertyChanged(() => ParameterTable);
        }

        /// <summary>
        /// Clears the results both when no series is selected and when the selected series has no
        /// results.
        /// </summary>
        public void UpdateQualityControl()
        {
            var results = _model.LastSelectedSeriesModel?.CurrentQualityControlResults;

            if (results == null)
            {
                QualityControlViewModel.ClearResults();
            }
            else
            {
                QualityControlViewModel.UpdateResults(results);
            }
        }

        /// <summary>
        /// Same create-or-update pattern as the sample table, but with the blank curve collections
        /// and with subtracted curve cycles hidden.
        /// </summary>
        private void UpdateBlankTable()
        {
            if (BlankTable == null)
            {
                BlankTable = new SensorgramTableViewModel(
                    _model.VariableAndResponseInjections,
                    FindBlankCurvesToShow(),
                    _model.BlanksCurves,
                    _model.BlanksChartMarkerAssignments,
                    _model.IsMultipleRunsEvaluation, SubtractedCurveCyclesVisibility.Hide);
                RaisePropertyChanged(() => BlankTable);
            }
            else
            {
                BlankTable.UpdateTable(_model.VariableAndResponseInjections, FindBlankCurvesToShow(), _model.IsSingleChannel);
            }
        }

        /// <summary>
        /// Returns no rows without a selected series. Otherwise it returns all sample curves when
        /// excluded data is shown, and only curves whose markers are included when it is not.
        /// Example: 5 curves, 2 excluded, excluded hidden gives 3 rows. The result is lazy and is
        /// enumerated by the table.
        /// </summary>
        private IEnumerable<SensorgramTableRowViewModel> FindSampleCurvesToShow()
        {
            var lastSelectedSeriesModel = _model.LastSelectedSeriesModel;
            if (lastSelectedSeriesModel == null)
            {
                return Enumerable.Empty<SensorgramTableRowViewModel>();
            }

            if (_model.IsExcludedDataShown)
            {
                return lastSelectedSeriesModel.SampleCurves.Select(m => new SensorgramTableRowViewModel(m));
            }

            return lastSelectedSeriesModel.SampleCurves.Where(c => c.Markers.Included).Select(m => new SensorgramTableRowViewModel(m));
        }

        /// <summary>
        /// A selected series only decides whether rows are produced. The curves themselves come
        /// from _model.BlankCurveSets through GetBlankCurves.
        /// </summary>
        private IEnumerable<SensorgramTableRowViewModel> FindBlankCurvesToShow()
        {
            if (_model.LastSelectedSeriesModel != null)
            {
                return GetBlankCurves().Select(blankCurve => new SensorgramTableRowViewModel(blankCurve));
            }
            return Enumerable.Empty<SensorgramTableRowViewModel>();
        }

        /// <summary>
        /// The null check makes this safe to call repeatedly. Raising the change lets the view drop
        /// its binding to the disposed table.
        /// </summary>
        private void DisposeSampleTable()
        {
            if (SampleTable == null)
            {
                return;
            }

            SampleTable.Dispose();
            SampleTable = null;
            RaisePropertyChanged(() => SampleTable);
        }

        private void DisposeBlankTable()
        {
            if (BlankTable == null)
            {
                return;
            }

            BlankTable.Dispose();
            BlankTable = null;
            RaisePropertyChanged(() => BlankTable);
        }

        /// <summary>
        /// Unlike the other two helpers, this raises no change. UpdateParameterTable raises it
        /// after assigning the replacement.
        /// </summary>
        private void DisposeParameterTable()
        {
            if (ParameterTable == null)
            {
                return;
            }

            ParameterTable.Dispose();
            ParameterTable = null;
        }

        /// <summary>
        /// Flattens every set's subtraction curves, including excluded ones, and drops curves that
        /// are not included unless excluded data is shown. A curve found in several sets appears
        /// once, using the comparer's equality. The result is ordered by cycle number. Example:
        /// sets {c3, c1} and {c1, c5} with c5 excluded and hidden give c1, c3. The query is lazy
        /// and is re-run on each enumeration.
        /// </summary>
        private IEnumerable<KinCurveModel> GetBlankCurves()
        {
            return _model.BlankCurveSets.SelectMany(curveSet => curveSet.SubtractionCurvesWithExcluded).Where(c => c.Markers.Included || _model.IsExcludedDataShown)
                .Distinct(new DistinctKinCurveComparer()).OrderBy(blankCurve => blankCurve.CurveOrigin.CycleNumber);
        }

        /// <summary>
        /// Order here is not significant; each helper checks for null independently.
        /// </summary>
        public void DisposeFitDetailsTables()
        {
            DisposeSampleTable();
            DisposeBlankTable();
            DisposeParameterTable();
        }

        /// <summary>
        /// The blank table is updated here only when no series is selected, which yields empty
        /// rows. With a selection, the blank table is refreshed by UpdateBlanks when the blanks tab
        /// is active.
        /// </summary>
        public void UpdateFitDetailsTables()
        {
            UpdateSampleTable();
            if (_model.LastSelectedSeriesModel == null)
            {
                UpdateBlankTable();
            }
            UpdateParameterTable();
        }

        public void ClearCharts()
        {
            BlanksChartViewModel.ClearChart();
            ResidualsChartViewModel.ClearChart();
            ReferencesChartViewModel.ClearChart();
        }

        public void RecreateMarkersList()
        {
            BlanksChartMarkerAssignmentViewModel.RecreateMarkersList();
            SampleTableMarkerAssignmentViewModel.RecreateMarkersList();
        }

        /// <summary>
        /// Nothing is drawn without a selected series view model. Zooming out happens after the
        /// curves are displayed and only if the chart is not already zoomed.
        /// </summary>
        private void UpdateBlankChart()
        {
            var seriesViewModel = _callback.LastSelectedSeriesViewModel;
            if (seriesViewModel == null)
            {
                return;
            }

            seriesViewModel.DisplayBlanks(_model.BlankCurveSets, BlanksChartViewModel, seriesViewModel.Model.IsAffinityRangeVisible, _model.IsExcludedDataShown, _model.IsCurveMarkersShown);
            BlanksChartViewModel.ChartSettings.ZoomOutIfNotZoomed();
        }

        /// <summary>
        /// Does nothing unless the blanks tab is selected. BlanksCurves is refilled first, so the
        /// table and chart that follow work with the current blank set.
        /// </summary>
        public void UpdateBlanks()
        {
            if (!IsBlankSelected)
            {
                return;
            }

            _model.BlanksCurves.SetValues(GetBlankCurves());
            UpdateBlankTable();
            UpdateBlankChart();
        }

        /// <summary>
        /// Keeps the marker assignment and the blank table in step with the selection in
        /// BlanksCurves.
        /// </summary>
        private void BlankCurvesSelectionChanged(object sender, EventArgs e)
        {
            BlanksChartMarkerAssignmentViewModel.UpdateSelectionChanged();
            // BlankTable is null until the blanks tab has been shown once and after the tables are
            // disposed; it is skipped in that case.
            BlankTable?.UpdateCurvesSelectionChanged();
        }

        /// <summary>
        /// The charts, their settings and both marker assignment view models arrive through the
        /// constructor but are disposed here. The event handler is detached before anything is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _model.BlanksCurves.SelectionChanged -= BlankCurvesSelectionChanged;

                    BlanksChartSettingsViewModel.Dispose();
                    ResidualsChartSettingsViewModel.Dispose();
                    ReferencesChartSettingsViewModel.Dispose();
                    BlanksChartViewModel.Dispose();
                    ResidualsChartViewModel.Dispose();
                    ReferencesChartViewModel.Dispose();
                    BlanksChartMarkerAssignmentViewModel.Dispose();
                    SampleTableMarkerAssignmentViewModel.Dispose();

                    DisposeFitDetailsTables();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Both marker assignment view models react to a change in which data is excluded.
        /// </summary>
        public void ExcludeDataUpdated()
        {
            BlanksChartMarkerAssignmentViewModel.ExcludeDataUpdated();
            SampleTableMarkerAssignmentViewModel.ExcludeDataUpdated();
        }

        /// <summary>
        /// Only the blanks chart's marker assignment is told about curve marker changes.
        /// </summary>
        public void CurveMarkersUpdated()
        {
            BlanksChartMarkerAssignmentViewModel.CurveMarkersUpdated();
        }

        /// <summary>
        /// Only the blanks chart is populated, and only while the blanks tab is selected.
        /// </summary>
        public void PopulateCharts()
        {
            UpdateBlanks();
        }

        public void UpdateChartCaptions()
        {
            BlanksChartViewModel.CaptionViewModel.UpdateCaption();
            ResidualsChartViewModel.CaptionViewModel.UpdateCaption();
            ReferencesChartViewModel.CaptionViewModel.UpdateCaption();
        }

        /// <summary>
        /// A false argument leaves the tab unchanged. A true argument selects the blanks tab
        /// through the setter, which runs UpdateBlanks, and then raises the change the setter does
        /// not raise.
        /// </summary>
        public void IsBlanksExpandedChanged(bool blankTabIsSelected)
        {
            if (!blankTabIsSelected)
            {
                return;
            }

            SelectedTabIndex = 3;
            RaisePropertyChanged(() => SelectedTabIndex);
        }

        /// <summary>
        /// SampleTable is used without a null check, so this must follow UpdateSampleTable and must
        /// not run after the tables are disposed.
        /// </summary>
        public void UpdateSelectionChanged()
        {
            SampleTable.UpdateCurvesSelectionChanged();
            SampleTableMarkerAssignmentViewModel.UpdateSelectionChanged();
        }
    }
}
