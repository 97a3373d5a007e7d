/*
 * Holds the curve type and alignment choices for a set of solvent correction table rows and keeps
 * a sensorgram chart in step with them. Changing either choice pushes the new value to every row
 * and then rebuilds the chart. The rebuild sets the y-axis label, takes one curve per row, adds
 * report-point markers from the selected rows only, and zooms out. The chart is created in the
 * constructor before the first update, because every update writes to it. Disposing the view model
 * disposes the chart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

#nullable enable

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels
{
    public class SensorgramCurvesViewModel : ValidationBase
    {
        private readonly ICollection<SolventCorrectionTableRow>? _solventCorrectionTableRows;
        private readonly ChartCaptionModel _captionModel;
        private bool _disposed;
        /// <summary>
        /// Alignment is on and the curve type is Ref until the user changes them, and every
        /// row receives these settings.
        /// </summary>
        private bool _alignSensorgrams = true;
        private SensorgramType _selectedCurveType = SensorgramType.Ref;

        public EvaluationCurveChartViewModel SensorgramChartViewModel { get; private set; }

        public bool AlignSensorgrams
        {
            get { return _alignSensorgrams; }
            set
            {
                // Skipping an unchanged value avoids pushing it to every row and rebuilding the
                // chart for nothing.
                if (_alignSensorgrams == value) return;
                _alignSensorgrams = value;
                // The rows receive the value before the chart update, so the update reads rows
                // that already carry the new setting.
                ForEachRow(r => r.AlignSensorgrams = _alignSensorgrams);
                UpdateSensorgramChart();
                RaisePropertyChanged(() => AlignSensorgrams);
            }
        }

        public IList<SensorgramTypeViewModel> CurveTypes { get; private set; }

        public SensorgramType SelectedCurveType
        {
            get { return _selectedCurveType; }
            set
            {
                if (_selectedCurveType == value) return;
                _selectedCurveType = value;
                // Same order as for alignment: rows first, then the chart rebuild, then the
                // notification.
                ForEachRow(r => r.CurveType = _selectedCurveType);
                UpdateSensorgramChart();
                RaisePropertyChanged(() => SelectedCurveType);
            }
        }

        internal SensorgramCurvesViewModel(ICollection<SolventCorrectionTableRow>? solventCorrectionTableRows,
            ChartCaptionModel captionModel, IGxPFeature gxPFeature)
        {
            _solventCorrectionTableRows = solventCorrectionTableRows;
            _captionModel = captionModel;

            // These three are the curve types offered for selection.
            CurveTypes = new List<SensorgramTypeViewModel>()
            {
                new(SensorgramType.Ref),
                new(SensorgramType.Act),
                new(SensorgramType.RefSub),
            };

            // This must come before UpdateSensorgramChart, which dereferences
            // SensorgramChartViewModel.
            CreateSensorgramChart(gxPFeature);

            UpdateSensorgramChart();
        }

        private void CreateSensorgramChart(IGxPFeature gxPFeature)
        {
            // Fresh settings built from a new settings entity with no selection. The y-axis text
            // set here is replaced on each update by UpdateSensorgramLabels.
            var chartSettings = new ChartSettingsViewModel(
                new ChartSettingsModel(new ChartSettingsEntity()), new NoSelection(),
                gxPFeature) { XAxis = { Text = "Time", Unit = "s" }, YAxis = { Text = "Response", Unit = "RU" } };
            // The chart's context menu holds only the clipboard items.
            var chartContextMenuCreator = new ChartMenuCreator(cb => new ContextMenuItems(ChartContextMenu.ClipboardMenuItems(cb).ToList()));


            SensorgramChartViewModel = new EvaluationCurveChartViewModel(chartSettings,
                new ChartCaptionViewModel(_captionModel, false, gxPFeature), new NoSelection(),
                chartContextMenuCreator, p => p);
        }

        private void ForEachRow(Action<SolventCorrectionTableRow> action)
        {
            // With no row collection, pushing a setting to the rows does nothing.
            if (_solventCorrectionTableRows == null)
            {
                return;
            }

            foreach (var row in _solventCorrectionTableRows)
            {
                action(row);
            }
        }

        internal void UpdateSensorgramChart()
        {
            UpdateSensorgramLabels();
            // Replaces the whole curve list with one curve per row, in collection order.
            SensorgramChartViewModel.Curves = _solventCorrectionTableRows.Select(row => row.SensorgramCurve).ToList<IChartCurve>();
            UpdateSensorgramReportPoints();
            // Zooming out comes last, so the view fits the curves and markers that were just set.
            SensorgramChartViewModel.ChartSettings.Zooming.ZoomOutToShowMax();
        }

        internal void UpdateSensorgramReportPoints()
        {
            // Only rows marked Selected contribute markers, each with the report points it reports
            // as visible.
            SensorgramChartViewModel.ReportPointMarkers = _solventCorrectionTableRows.Where(row => row.Selected)
                .SelectMany(row => row.VisibleReportPoints()).ToList();
        }

        private void UpdateSensorgramLabels()
        {
            // The name comes from the first row's first baseline for the selected curve type. With
            // no rows or no baseline the name is "". For example, a baseline named B with
            // alignment on gives "Response (0 = B)".
            var baselineRptPtName =
                _solventCorrectionTableRows.FirstOrDefault()?.FirstBaseline(_selectedCurveType)?.ReportPointDataModelKey.Name ??
                "";
            SensorgramChartViewModel.ChartSettings.YAxis.Text = _alignSensorgrams
                ? $"Response (0 = {baselineRptPtName})"
                : $"Response";
        }

        #region Disposing
        protected override void Dispose(bool disposing)
        {
            // The flag ensures the chart is disposed at most once, while the base class is still
            // called every time.
            if (!_disposed)
            {
                if (disposing)
                {
                    SensorgramChartViewModel.Dispose();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
