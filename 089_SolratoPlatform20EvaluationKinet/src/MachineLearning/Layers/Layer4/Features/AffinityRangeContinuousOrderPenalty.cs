/*
 * Feature giving the smallest continuous-order penalty among a series' included sample curves,
 * where each curve is scored against a response profile pooled from all of them.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
  internal sealed class AffinityRangeContinuousOrderPenalty: IFeature
  {
    public const string NameConst = "Min of continuous order affinity range";
    public string Name => NameConst;

    public static double? Calculate(IFeatureSeriesModel seriesModel, double? expectedRmax)
    {
      // Curves whose penalty is null are dropped; if none remain, the feature is null rather than
      // a minimum.
      var calculatedOrderPenalties = CalculateContinuousOrderPenalty(seriesModel.AllIncludedSampleCurves.ToList(), expectedRmax).Select(v => v.Penalty).Where(p => p != null).ToList();
      return calculatedOrderPenalties.Any() ? calculatedOrderPenalties.Min() : null;
    }

    private static IEnumerable<ContinuousOrderPenaltyAndIsValid> CalculateContinuousOrderPenalty(IReadOnlyCollection<IKinCurveModel> curves, double? expectedRmax)
    {
      // Pools affinity points from every curve. Points with exactly equal molar concentration are
      // averaged, so responses 10 and 20 at the same concentration give one entry of 15. Entries
      // are then sorted by ascending concentration.
      var concentrationAndResponseList = curves
        .SelectMany(c => c.AffinityPoints)
        .Where(p => p != null)
        .GroupBy(p => p!.MolarConcentration)
        .Select(g => new ContinuousOrderPenaltyCalculator.ConcentrationAndResponse(
          g.Key,
          g.Average(p => p!.Response)
        ))
        .OrderBy(q => q.MolarConcentration)
        .ToList();
      // Each curve is scored separately against the same pooled list; the sequence is lazy and is
      // enumerated once by Calculate.
      return curves.Select(c => ContinuousOrderPenaltyCalculator.CalculatePenalty(concentrationAndResponseList, expectedRmax, c.AffinityPoints, currentSeriesIsPureMonomial: false));
    }
  }
}
