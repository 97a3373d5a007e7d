/*
 * Builds one report point as its X position and its response relative to the baseline.
 */
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Factories
{
   internal static class ReportPointDataModelFactory
   {
      public static ReportPointDataModel Create(ReportPointValues baselineValues, ReportPointValues values, bool isAlreadyYAligned)
      {
         // For an already aligned curve the baseline is 0, so the response is kept: 120 stays 120.
         // Otherwise the baseline is subtracted, e.g. 120 - 20 = 100. A null on either side makes
         // the result null.
         var expectedBaseline = isAlreadyYAligned ? 0d : (baselineValues?.AbsoluteResponse);
         return new ReportPointDataModel(values?.Point.X, values?.AbsoluteResponse - expectedBaseline);
      }
   }
}
