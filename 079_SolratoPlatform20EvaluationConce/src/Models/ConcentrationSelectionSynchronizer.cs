/*
 * Keeps the selection consistent between the table's curve set and each chart's curve set, and
 * rebuilds the sensorgram set from the table selection. The table selection is the master: a
 * change in a chart is merged into it, and every table change is pushed out to all charts and to
 * the sensorgram as alignment curves.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    internal class ConcentrationSelectionSynchronizer
    {
        private readonly SelectableCurves _tableCurves;
        private readonly SelectableCurves _sensorgramCurves;
        private readonly AlignmentsModel _alignmentsModel;
        private readonly List<SelectableCurves> _chartCurves;

        public ConcentrationSelectionSynchronizer(SelectableCurves tableCurves, SelectableCurves sensorgramCurves, AlignmentsModel alignmentsModel, IEnumerable<SelectableCurves> chartCurves)
        {
            _tableCurves = tableCurves;
            _sensorgramCurves = sensorgramCurves;
            _alignmentsModel = alignmentsModel;
            _chartCurves = chartCurves.ToList();
            // No code here detaches these handlers, so the curve sets keep the synchronizer
            // reachable for as long as they live.
            _tableCurves.SelectionChanged += TableSelectionChanged;
            foreach (var chartCurve in _chartCurves)
            {
                chartCurve.SelectionChanged += ChartSelectionChanged;
            }
        }

        private void ChartSelectionChanged(object sender, CurveSetChangedEventArgs e)
        {
            var curves = sender as SelectableCurves;
            if (curves == null)
            {
                return;
            }
            var selectedCalibCurves = curves.Selected;
            var curveModels = curves.Values;
            // After this, curveModels holds only the chart's unselected curves.
            curveModels.RemoveAll(c => selectedCalibCurves.Contains(c));

            var tableCurve = _tableCurves.Selected;
            // Drops the chart's unselected curves from the table selection, then adds the chart's
            // selected ones; table curves that are not in that chart stay selected.
            tableCurve.RemoveAll(c => curveModels.Contains(c));
            _tableCurves.SetSelected(tableCurve.Union(selectedCalibCurves));
        }

        private void TableSelectionChanged(object sender, CurveSetChangedEventArgs e)
        {
            foreach (var chartCurve in _chartCurves)
            {
                chartCurve.SetSelected(_tableCurves.Selected);
            }
            // The cast requires every selected table curve to implement IAlignableCurveModel,
            // otherwise it throws InvalidCastException.
            _sensorgramCurves.SetValues(_tableCurves.Selected.Select(c => new AlignmentCurveModel((IAlignableCurveModel)c, _alignmentsModel)));
        }
    }
}
