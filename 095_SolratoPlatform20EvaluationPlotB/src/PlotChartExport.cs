/*
 * Writes the plot's data as text to a stream. It resolves numeric sources for the bottom, left and
 * right axes and adds the calibration curves of selected groups through a curve analysis export
 * that shares the converter. It then adds one point per chart curve against the left axis and,
 * when the right Y column is plotted, one more against the right axis. Excluded curves are written
 * only when excluded data is shown. The converter writes everything at the end.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.Export.CurveExport;
using Solrato.Platform20.Common.Export.File;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class PlotChartExport : IDataExport
    {
        private readonly PlotModel _model;

        public PlotChartExport(PlotModel model)
        {
            _model = model;
        }

        public void SaveTo(Stream stream)
        {
            // Text and integer-text columns are wrapped as numeric sources so their values can be
            // written as X or Y coordinates.
            var xAxisSource = NumericAxisSource(_model.BottomAxis);
            var leftAxis = NumericAxisSource(_model.LeftAxis);
            var rightAxis = NumericAxisSource(_model.RightAxis);
            var reportPointNameLeft = ReportPointName(_model.LeftAxis);
            var reportPointNameRight = ReportPointName(_model.RightAxis);

            CurveToTextConverter converter = new CurveToTextConverter(CultureInfo.CurrentCulture);
            CurveAnalysisDataExport analysisExport = new CurveAnalysisDataExport(_model.CurveAnalysisSettingsModel, converter);
            // Only selected groups contribute calibration curves, and the export is told whether
            // the X axis is logarithmic.
            analysisExport.AddCalibrationCurves(_model.GroupingModel.CurveGroups.Where(g => g.IsSelected), _model.ChartSettingsModel.XAxisScale.IsLogarithmic);

            // The null checks sit inside the filter, so when there is no X or left source the loop
            // simply receives no curves.
            foreach (var curve in _model.ChartCurves.Values.Where(c => xAxisSource != null && leftAxis != null && (_model.IsExcludedDataShown || c.Markers.Included)))
            {
                var xAxisValue = xAxisSource.ValueFor(curve);
                var curveName = CurveNameBuilder.CreateCurveNameWithSolutionAndConcentration(curve, _model.VariableAndResponseInjectionProvider);
                // A curve named "A" on a table-column axis with report point "R1" and response
                // type "Rel" goes to column "A, R1, Rel".
                var columnName = $"{curveName}{reportPointNameLeft}";
                converter.AddPoint(columnName, xAxisValue, leftAxis.ValueFor(curve));
            }

            // Right-axis points are added only when that column is plotted and both the X and
            // right sources exist.
            if (_model.PlotRightYaxisColumn && xAxisSource != null && rightAxis != null)
            {
                foreach (var curve in _model.ChartCurves.Values.Where(c => _model.IsExcludedDataShown || c.Markers.Included))
                {
                    var xAxisValue = xAxisSource.ValueFor(curve);
                    var curveName = CurveNameBuilder.CreateCurveNameWithSolutionAndConcentration(curve, _model.VariableAndResponseInjectionProvider);
                    var columnName = $"{curveName}{reportPointNameRight}";
                    converter.AddPoint(columnName, xAxisValue, rightAxis.ValueFor(curve));
                }
            }

            // Runs after every calibration curve and point has been added.
            converter.ExportTo(stream);
        }

        /// <summary>
        /// Returns null when a table-column axis has no column selected.
        /// </summary>
        private ICurvePointSource NumericAxisSource(AxisSettingModel axis)
        {
            switch (axis.AxisSource)
            {
                case AxisSource.TableColumn:
                {
                    ICurvePointSource source = axis.SelectedColumn;

                    // With no column selected this returns null, and SaveTo skips the points of that axis.
                    if (source == null)
                        return null;

                    switch (source.ValueFormatType)
                    {
                        case ValueFormatType.Text:
                            // The adapters convert the values of all plot curves up front, so
                            // every plotted curve can be looked up.
                            return new TextToNumericCurvePointSourceAdapter(source, _model.PlotCurves.ToList().AsReadOnly());
                        case ValueFormatType.NoDecimals:
                            return new IntegerTextToNumericCurvePointSourceAdapter(source, _model.PlotCurves.ToList().AsReadOnly());
                        default:
                            // Numeric columns use the axis's current source rather than the
                            // selected column directly.
                            return axis.CurrentSource;
                    }
                }
                case AxisSource.Combined:
                    // Only the plot curves of selected groups feed the distribution source.
                    var includedPlotCurves =
                        (from @group in _model.GroupingModel.PlotCurveGroups
                            where @group.IsSelected
                            from curve in @group.PlotCurves
                            select curve).ToList();

                    return new DistributionAsNumericCurvePointSource(axis.SelectedDistribution, includedPlotCurves);
                default:
                    return axis.CurrentSource;
            }

        }

        /// <summary>
        /// Only table-column axes get the ", report point, response type" suffix; other axis
        /// sources add nothing to the column name.
        /// </summary>
        private static string ReportPointName(AxisSettingModel axis)
        {
            return axis.AxisSource == AxisSource.TableColumn
                ? $", {axis.SelectedReportPoint.Name}, {axis.SelectedResponseType}"
                : "";
        }
    }
}
