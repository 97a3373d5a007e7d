/*
 * Turns a sample curve into a CurveDataModel holding its key, its own report points, report points
 * taken from its reference curve (default when there is none) and its single concentration.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Factories
{
   internal class CurveDataModelFactory
   {
      private readonly ReportPointsDataModelFactory _reportPointsDataModelFactory;

      public CurveDataModelFactory(IReferenceCurveProvider referenceCurveProvider)
      {
         _reportPointsDataModelFactory = new ReportPointsDataModelFactory(referenceCurveProvider);
      }

      /// <summary>
      /// Single() throws when the curve has no concentration or more than one, so only
      /// single-concentration curves can be converted.
      /// </summary>
      public CurveDataModel Create(KinCurveModel sampleCurve, AffinityRangeModel affinityRange)
      {
         return new CurveDataModel(
            sampleCurve.CurveKey,
            ReportPointsDataModelFactory.CalculateSampleReportPoints(sampleCurve, affinityRange),
            _reportPointsDataModelFactory.CalculateReferenceReportPoints(sampleCurve, affinityRange),
            sampleCurve.ConcentrationsInMolar.Single());
      }
   }
}
