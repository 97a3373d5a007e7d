/*
 * Computes the standard deviation of the binding-early relative responses of all distinct included
 * blank curves across visible and hidden series. It returns null when there are no blank curves,
 * when no blank yields a value, or when the result is NaN or infinite, so callers never receive a
 * non-finite number.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
   internal class StandardDeviationBlanksCalculator : IStandardDeviationBlanksCalculator
   {
      private readonly ISeriesModelProvider _seriesModelProvider;

      public StandardDeviationBlanksCalculator(ISeriesModelProvider seriesModelProvider)
      {
         _seriesModelProvider = seriesModelProvider;
      }

      public double? Calculate()
      {
         // A blank shared by several series is counted once, using DistinctKinCurveComparer to
         // decide equality.
         var blankCurves = _seriesModelProvider.VisibleAndHiddenSeriesModels
                           .SelectMany(s => s.IncludedBlankList)
                           .Distinct(new DistinctKinCurveComparer())
                           .ToList();
         if (!blankCurves.Any())
         {
            return null;
         }

         // Blanks without a binding-early value are dropped instead of failing the whole
         // calculation.
         var bindingEarlyData = blankCurves
                                .Select(GetBindingEarlyResponse)
                                .Where(r => r.HasValue)
                                .Select(r => r.GetValueOrDefault())
                                .ToList();

         if (!bindingEarlyData.Any())
         {
            return null;
         }

         var calculator = new DoubleValuesCalculator(bindingEarlyData);
         var value = calculator.StandardDeviation();

         if (double.IsNaN(value) || double.IsInfinity(value))
         {
            return null;
         }

         return value;
      }

      /// <summary>
      /// Returns null when the curve's injection is empty, no binding-early name exists for the
      /// index, or the curve has no report point under that key.
      /// </summary>
      private static double? GetBindingEarlyResponse(KinCurveModel curve)
      {
         if (curve.Injections.GetInjectionModel(curve.InjectionTypeAndIndexModel).IsEmpty)
         {
            return null;
         }

         // The key uses sub-index 0 together with the count of all sub-injections. A change to
         // either changes which stored report point is found.
         var typeAndIndex = new EvaluationManagement.CurveInjection.InjectionTypeAndIndexAndSubIndexModel(
            curve.InjectionTypeAndIndexModel,
            0,
            curve.Injections.GetInjectionModel(curve.InjectionTypeAndIndexModel).SubInjectionCount(EvaluationManagement.DataModels.SubInjectionFilter.All));

         var keyName = EvaluationManagement.DataModels.ReportPointTypes.GetBindingEarlyName(typeAndIndex);
         if (keyName == null)
         {
            return null;
         }

         var reportPointKey = new EvaluationManagement.DataModels.ReportPointDataModelKey(typeAndIndex, keyName);
         if (!curve.ReportPoints.HasKey(reportPointKey))
         {
            return null;
         }

         return curve.ReportPoints.RelativeResponse(reportPointKey);
      }
   }
}
