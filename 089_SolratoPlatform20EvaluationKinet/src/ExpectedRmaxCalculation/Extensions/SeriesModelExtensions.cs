/*
 * Derives single per-series values from a series' included sample curves: run, flow channel, flow
 * cell, sensorgram type, molecular weight, immobilized ligand and cycle numbers, plus the fitted
 * Rmax and the highest included affinity point. Most scalars go through Unique, which throws when
 * included curves disagree. Ligand data go through UniqueOrNull, which yields null instead.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Extensions
{
   internal static class SeriesModelExtensions
   {
      public static bool HasMolecularWeight(this SeriesModel seriesModel)
      {
         // An empty set of included curves passes, since All is true for no elements.
         return seriesModel.AllIncludedSampleCurves.All(c => c.HasMolecularWeight());
      }

      public static float MolecularWeight(this SeriesModel seriesModel)
      {
         // Each curve's MolecularWeight throws when one is missing, so check HasMolecularWeight
         // before calling.
         return seriesModel.Unique(c => c.MolecularWeight());
      }

      public static Guid RunId(this SeriesModel seriesModel)
      {
         return seriesModel.Unique(c => c.CurveOrigin.RunId);
      }

      public static short FlowChannel(this SeriesModel seriesModel)
      {
         return seriesModel.Unique(c => c.CurveOrigin.FlowChannel);
      }

      public static FlowCellType FlowCell(this SeriesModel seriesModel)
      {
         return seriesModel.Unique(c => c.CurveOrigin.FlowCell);
      }

      public static SensorgramType SensorgramType(this SeriesModel seriesModel)
      {
         return seriesModel.Unique(c => c.CurveOrigin.SensorgramType);
      }

      public static ImmobilizedLigandData? ImmobilizedLigandData(this SeriesModel seriesModel)
      {
         // Only ligands with both values and a positive molecular weight count; none, or
         // disagreeing ones, give null rather than an exception.
         return seriesModel.AllIncludedSampleCurves.Select(c => c.LigandModel).
             Where(l => l.ImmobilizationLevel.HasValue && l.ImmobilizationMolecularWeight.HasValue && l.ImmobilizationMolecularWeight.Value > 0).
             Select(l => new ImmobilizedLigandData(l.ImmobilizationLevel.GetValueOrDefault(), l.ImmobilizationMolecularWeight.GetValueOrDefault())).UniqueOrNull();
      }
      
      public static IReadOnlyCollection<short> CycleNumberCollection(this SeriesModel seriesModel)
      {
         // One entry per included curve in curve order, with duplicates kept.
         return seriesModel.AllIncludedSampleCurves.Select(c => c.CurveOrigin.CycleNumber).ToList();
      }

      public static double Rmax(this SeriesModel seriesModel)
      {
         // Assumes an affinity fit exists; a fit without an Rmax value is reported as invalid.
         var rMax = seriesModel.CurrentFitModelAffinity!.GetValue(MachineLearningFitParameter.Rmax);
         if (!rMax.HasValue)
            throw new InvalidOperationException("Fit not valid.");

         return rMax.Value;
      }
      
      public static AffinityPoint? MaxPointOrNull(this SeriesModel seriesModel)
      {
        var affinityPointCollection = SampleCurveCollection.CreateAffinityPointCollection(seriesModel.SampleCurves);
        AffinityPoint? maxAffinityPoint = null;
        // Points come from all sample curves and are then restricted to included ones. Strict >
        // keeps the first of equal maxima, e.g. responses 5, 8, 8 return the first 8, and no
        // included point returns null.
        foreach (var affinityPoint in affinityPointCollection.Where(p => p.Curve.Markers.Included))
        {
            if (maxAffinityPoint == null || affinityPoint.Response > maxAffinityPoint.Response)
                maxAffinityPoint = affinityPoint;
        }

        return maxAffinityPoint;
    }

      private static TResult Unique<TResult>(this SeriesModel seriesModel, Func<KinCurveModel, TResult> predicate)
      {
         var includedCurves = seriesModel.AllIncludedSampleCurves.ToList();
         // No included curves yield default(TResult), such as Guid.Empty or 0, rather than an
         // exception.
         if (!includedCurves.Any())
            return default;

         var includedCurvesResults = includedCurves.Select(predicate).ToList();
         var firstResult = includedCurvesResults.First();

         // Comparison goes through object.Equals, so value types are compared by their own Equals
         // overrides.
         if (!includedCurvesResults.All(r => Equals(r, firstResult)))
            throw new InvalidOperationException("Value not unique.");

         return firstResult;
      }

      private static ImmobilizedLigandData? UniqueOrNull(this IEnumerable<ImmobilizedLigandData> values)
      {
         var valueList = values.ToList();
         if (!valueList.Any())
            return null;

         var firstValue = valueList.First();

         if (!valueList.All(v => Equals(v, firstValue)))
            return null;

         return firstValue;
      }
   }
}
