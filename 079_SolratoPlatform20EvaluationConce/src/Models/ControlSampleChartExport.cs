/*
 * Writes a concentration model's control sample points to a stream: each SaveTo call builds a new
 * ConcentrationDataExport from the held model, adds those points, then exports it.
 */
namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    using System.IO;

    using Solrato.Platform20.Common.Export.File;

    public class ControlSampleChartExport : IDataExport
    {
        private readonly ConcentrationModel _model;

        public ControlSampleChartExport(ConcentrationModel model)
        {
            _model = model;
        }

        public void SaveTo(Stream stream)
        {
            var export = new ConcentrationDataExport(_model);
            export.AddControlSamplePoints();
            export.ExportTo(stream);
        }
    }
}
