/*
 * Exports one point per visible series that has a kinetics fit, with the global fitted kd value on
 * x and ka on y, named by SeriesNameBuilder. A series missing either value is skipped. The text is
 * written to the stream even when no point was added.
 */
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.Export.CurveExport;
using Solrato.Platform20.Common.Export.File;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.OnOffRateMap;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ChartExport
{
    public class KineticsOnOffRateChartDataExport : IDataExport
    {
        private const string YAxisParameterName = "ka";
        private const string XAxisParameterName = "kd";
        private readonly OnOffRateModel _model;

        public KineticsOnOffRateChartDataExport(OnOffRateModel model)
        {
            _model = model;
        }

        public void SaveTo(Stream stream)
        {
            var exporter = new CurveToTextConverter(System.Globalization.CultureInfo.CurrentCulture);

            foreach (SeriesModel series in _model.VisibleSeriesModels.Where(s => s.FitExistsKinetics))
            {
                double? x = series.CurrentFitModelKinetics.GetGlobalParameterValue(XAxisParameterName, FittedParameterType.Value);
                double? y = series.CurrentFitModelKinetics.GetGlobalParameterValue(YAxisParameterName, FittedParameterType.Value);

                // When either lookup returns null, the series produces no point rather than a
                // point with a missing coordinate.
                if(x.HasValue && y.HasValue)
                {
                    exporter.AddPoint(SeriesNameBuilder.CreateName(series), x.Value, y.Value);
                }
            }

            exporter.ExportTo(stream);

        }
    }
}
