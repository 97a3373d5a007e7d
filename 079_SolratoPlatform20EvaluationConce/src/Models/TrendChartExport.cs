/*
 * Exports trend chart data. SaveTo builds a ConcentrationDataExport, adds trend curves using the
 * calibration chart's logarithmic x-axis setting, adds the trend points, then writes everything to
 * the given stream.
 */
using System.IO;
using Solrato.Platform20.Common.Export.File;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    public class TrendChartExport : IDataExport
    {
        private readonly ConcentrationModel _model;

        public TrendChartExport(ConcentrationModel model)
        {
            _model = model;
        }

        public void SaveTo(Stream stream)
        {
            var export = new ConcentrationDataExport(_model);
            export.AddTrendCurves(_model.CalibrationChart.Settings.XAxisScale.IsLogarithmic);
            export.AddTrendPoints();

            export.ExportTo(stream);
        }
    }
}
