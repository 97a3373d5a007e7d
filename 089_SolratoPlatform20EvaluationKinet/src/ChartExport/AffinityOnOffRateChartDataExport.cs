/*
 * Exports the KD value of each visible series that has an affinity fit as one text point. Each
 * point uses the series name and a running x position.
 */
using System.Globalization;
using System.IO;
using Solrato.Platform20.Common.Export.CurveExport;
using Solrato.Platform20.Common.Export.File;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.OnOffRateMap;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ChartExport
{
	public class AffinityOnOffRateChartDataExport : IDataExport
	{
		private readonly OnOffRateModel _model;
		private const string YAxisParameterName = "KD";

		public AffinityOnOffRateChartDataExport(OnOffRateModel model)
		{
			_model = model;
		}

		public void SaveTo(Stream stream)
		{
			var converter = new CurveToTextConverter(CultureInfo.CurrentCulture);

			// The x position starts at 1 and grows for every series, hidden or not, so each series
			// keeps its slot; for example, with the second series hidden, the third is written at
			// 3.
			var domainColor = 1;
			foreach (var series in _model.VisibleAndHiddenSeriesModels)
			{
				if (series.FitExistsAffinity && _model.IsSeriesModelVisible(series))
				{
					var kD = series.CurrentFitModelAffinity.GetGlobalParameterValue(YAxisParameterName, FittedParameterType.Value);
					if (kD.HasValue)
					{
                    	converter.AddPoint(SeriesNameBuilder.CreateName(series), domainColor, kD.Value);
					}
				}
				domainColor++;
			}

			converter.ExportTo(stream);
		}
	}
}
