/*
 * Computes five report points (M1, M4, M5, M7 and an affinity point) for a sample curve and for
 * its reference curve. Each point is relative to a baseline taken just before the injection.
 * Sample curves use their own X alignment and are treated as already Y-aligned. Reference curves
 * use no X shift and have the baseline subtracted. Each point is located at an offset from the
 * injection start or stop time and read over a window. A missing reference curve or an empty
 * injection yields a default set instead of throwing.
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Factories
{
   internal sealed class ReportPointsDataModelFactory
   {
      private readonly IReferenceCurveProvider _referenceCurveProvider;

      public ReportPointsDataModelFactory(IReferenceCurveProvider referenceCurveProvider)
      {
         _referenceCurveProvider = referenceCurveProvider;
      }

      /// <summary>
      /// Sample points are shifted by the curve's own X alignment and keep their raw responses,
      /// because the curve counts as Y-aligned.
      /// </summary>
      public static ReportPointsDataModel CalculateSampleReportPoints(KinCurveModel sampleCurve, AffinityRangeModel affinityRange)
      {
         return CalculateReportPoints(sampleCurve,
                                      sampleCurve.KinCurveAlignment.XAlignment,
                                      true,
                                      sampleCurve.InjectionTypeAndIndexModel,
                                      affinityRange);
      }

      /// <summary>
      /// The reference curve is evaluated at the sample's injection type and index, not its own. It
      /// gets zero X alignment and baseline subtraction. With no reference curve the result is
      /// default, as for an empty injection.
      /// </summary>
      public ReportPointsDataModel CalculateReferenceReportPoints(KinCurveModel sampleCurve, AffinityRangeModel affinityRange)
      {
         var referenceCurve = _referenceCurveProvider.GetReferenceCurve(sampleCurve);
         if (referenceCurve == null)
         {
            return default;
         }

         return CalculateReportPoints(referenceCurve, 0, false, sampleCurve.InjectionTypeAndIndexModel, affinityRange);
      }

      private static ReportPointsDataModel CalculateReportPoints(ICurveModel curve,
                                                                 float xAlignment,
                                                                 bool isAlreadyYAligned,
                                                                 InjectionTypeAndIndexModel typeAndIndex,
                                                                 AffinityRangeModel affinityRange)
      {
         var xyValues = curve.XyValues;

         // With zero alignment the injection times are used as raw X values, so a curve whose X
         // axis starts below zero is rejected.
         if (Equals(xAlignment, 0f) && xyValues.XStart < 0)
         {
            throw new InvalidOperationException("Invalid X-alignment.");
         }

         var injection = curve.Injections.GetInjectionModel(typeAndIndex);
         // A set with every point empty (default) marks a curve without this injection; callers
         // must handle a missing report point set.
         if (injection.IsEmpty)
         {
            return default;
         }

         // Example with start 100, stop 220 and alignment 10: baseline at 95+10=105, M1 at 116, M4
         // at 225 and M5 at 235, each read with a window of 5.
         var baselineLocation = CalculateLocation(xyValues, xAlignment, injection.StartTime - 5, 5);
         var m1Location = CalculateLocation(xyValues, xAlignment, injection.StartTime + 6, 5);
         var m4Location = CalculateLocation(xyValues, xAlignment, injection.StopTime - 5, 5);
         var m5Location = CalculateLocation(xyValues, xAlignment, injection.StopTime + 5, 5);
         // Without a dissociation end time the end is taken as stop + 10, which puts M7 at stop +
         // 5, the same time as M5. For stop 220 that is 225 plus the alignment.
         var dissEndTime = injection.DissociationEndTime ?? (injection.StopTime + 10);
         var m7TimeLocation = CalculateLocation(xyValues, xAlignment, dissEndTime - 5, 5);
         // The alignment is passed to GetTime instead of here, so it must not be added twice. The
         // first analysed sub-injection is taken; First throws if there is none.
         var affinityTimeLocation = CalculateLocation(xyValues,
                                                      0f,
                                                      affinityRange.GetTime(injection.SubInjections(SubInjectionFilter.ForAnalysis).First(), xAlignment),
                                                      affinityRange.Window);

         // A null time gives a null location and null values here. ReportPointDataModelFactory
         // then turns these into a point with null X and null response, so missing points never
         // throw.
         var baselineValues = CalculateValues(xyValues, baselineLocation);
         var m1Values = CalculateValues(xyValues, m1Location);
         var m4Values = CalculateValues(xyValues, m4Location);
         var m5Values = CalculateValues(xyValues, m5Location);
         var m7Values = CalculateValues(xyValues, m7TimeLocation);
         var affinityValues = CalculateValues(xyValues, affinityTimeLocation);

         // The same baseline values are used for every point. When the baseline itself is null,
         // all five responses become null on non-aligned curves.
         return new ReportPointsDataModel(ReportPointDataModelFactory.Create(baselineValues, m1Values, isAlreadyYAligned),
                                          ReportPointDataModelFactory.Create(baselineValues, m4Values, isAlreadyYAligned),
                                          ReportPointDataModelFactory.Create(baselineValues, m5Values, isAlreadyYAligned),
                                          ReportPointDataModelFactory.Create(baselineValues, m7Values, isAlreadyYAligned),
                                          ReportPointDataModelFactory.Create(baselineValues, affinityValues, isAlreadyYAligned));
      }

      /// <summary>
      /// The alignment is added after the time is cast to float, e.g. time 95 and alignment 10 give
      /// X 105.
      /// </summary>
      private static ReportPointLocation CalculateLocation(XyValues xyValues, float xAlignment, double? time, int window)
      {
         if (!time.HasValue)
         {
            return null;
         }

         return xyValues.CalculateReportPointLocation((float)time.Value + xAlignment, window);
      }

      private static ReportPointValues CalculateValues(XyValues xyValues, ReportPointLocation location)
      {
         if (location == null)
         {
            return null;
         }

         return xyValues.CalculateReportPointValues(location);
      }
   }
}
