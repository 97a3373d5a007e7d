/*
 * Feature averaging the association slope of each included curve between its early and late
 * binding report points.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
  internal sealed class AssocSlopeAvg: IFeature
  {
    public const string NameConst = "Assoc slope avg";
    public string Name => NameConst;
    
    public static double? Calculate(SeriesDataModel seriesData)
    {
      var includedCurves = seriesData.IncludedCurves;
      var slopes = new List<double>();
      foreach (ReportPointsDataModel sampleReportPoints in includedCurves.Select(c => c.SampleReportPoints))
      {
        var pLate = sampleReportPoints.BindingLate;
        var pEarly = sampleReportPoints.BindingEarly;
        // The slope is rise over run: an early point at (10 s, 5) and a late point at (60 s, 30)
        // give 25 / 50 = 0.5.
        var numerator = pLate.RelativeResponse - pEarly.RelativeResponse;
        var denominator = pLate.Time - pEarly.Time;
        double? slope = MathProvider.Divide(numerator, denominator);
        // Curves for which Divide returns null are left out of the average rather than counted as
        // zero.
        if (slope != null)
        {
          slopes.Add((double)slope);
        }
      }

      // Null when no curve yields a slope.
      return slopes.Any() ? slopes.Average() : null;
    }
  }
}
