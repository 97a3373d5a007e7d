/*
 * Exports sample chart data. SaveTo builds a ConcentrationDataExport from the model, adds
 * calibration curves using the sample chart's logarithmic x-axis setting, adds the sample points,
 * then writes everything to the given stream.
 */
using System.IO;
using Solrato.Platform20.Common.Export.File;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    public class SampleChartExport : IDataExport
    {
        private readonly ConcentrationModel _model;

        public SampleChartExport(ConcentrationModel model)
        {
            _model = model;
        }

        public void SaveTo(Stream stream)
        {
            var export = new ConcentrationDataExport(_model);
            export.AddCalibrationCurves(_model.SampleChart.Settings.XAxisScale.IsLogarithmic);
            export.AddSamplePoints();

            export.ExportTo(stream);
        }
    }
}
