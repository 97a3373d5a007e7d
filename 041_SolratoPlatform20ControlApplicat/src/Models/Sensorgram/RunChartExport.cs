using System.Globalization;
using System.IO;
using Solrato.Platform20.Common.Export.CurveExport;
using Solrato.Platform20.Common.Export.File;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    /// <summary>
    /// Writes the curves shown on the run chart as text columns, an X and a Y column per curve.
    /// </summary>
    public class RunChartExport : IDataExport
    {
        private readonly RunChartModel _model;

        public RunChartExport(RunChartModel model)
        {
            _model = model;
        }

        public void SaveTo(Stream stream)
        {
            var converter = new CurveToTextConverter(CultureInfo.CurrentCulture);
            foreach (var curve in _model.LeftCurves)
            {
                var values = curve.CurveValues;
                converter.AddCurve(curve.Name, values.XValues, values.YValues);
            }
            converter.ExportTo(stream);
        }
    }
}
