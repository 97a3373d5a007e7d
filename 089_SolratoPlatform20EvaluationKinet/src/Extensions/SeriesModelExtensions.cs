/*
 * Extension methods that read per-series properties from the included sample curves of a feature
 * series. Most of them go through Unique, which projects each included curve to a value and
 * requires all values to be equal. Unique returns that shared value, returns the type's default
 * when no curve is included, and throws when the curves disagree. The key builders combine several
 * such values. Rmax reads the affinity fit, and MaxPointOrNull reads the affinity points.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Extensions
{
    internal static class SeriesModelExtensions
    {
        [Pure]
        public static bool HasMolecularWeight(this IFeatureSeriesModel seriesModel)
        {
            // All returns true for a series with no included curves, so an empty series counts as
            // having a molecular weight.
            return seriesModel.AllIncludedSampleCurves.All(c => c.HasMolecularWeight());
        }

        [Pure]
        public static float MolecularWeight(this IFeatureSeriesModel seriesModel)
        {
            // Throws if any included curve lacks a molecular weight or if the curves' weights
            // differ; with no included curves the result is 0.
            return seriesModel.Unique(c => c.MolecularWeight());
        }

        [Pure]
        public static Guid RunId(this IFeatureSeriesModel seriesModel)
        {
            // With no included curves this yields Guid.Empty, because Unique does not require at
            // least one curve.
            return seriesModel.Unique(c => c.CurveModel.CurveOrigin.RunId);
        }

        [Pure]
        public static FlowChannelType FlowChannel(this IFeatureSeriesModel seriesModel)
        {
            return seriesModel.Unique(c => c.CurveModel.CurveOrigin.FlowChannel);
        }

        [Pure]
        public static FlowCellModel FlowCell(this IFeatureSeriesModel seriesModel)
        {
            return seriesModel.Unique(c => c.CurveModel.CurveOrigin.FlowCell);
        }

        [Pure]
        public static SensorgramType SensorgramType(this IFeatureSeriesModel seriesModel)
        {
            return seriesModel.Unique(c => c.CurveModel.CurveOrigin.SensorgramType);
        }

        [Pure]
        public static string Solution(this IFeatureSeriesModel seriesModel)
        {
            return seriesModel.Unique(c => c.Solution);
        }

        [Pure]
        public static IReadOnlyCollection<short> AllIncludedSampleCycleNumbers(this IFeatureSeriesModel seriesModel)
        {
            // Returns one entry per included curve, in curve order, without removing repeated
            // cycle numbers.
            return seriesModel.AllIncludedSampleCurves.Select(c => c.CurveModel.CurveOrigin.CycleNumber).ToList();
        }

        [Pure]
        public static IReadOnlyCollection<short> AllIncludedAndExcludedSampleCycleNumbers(this IFeatureSeriesModel seriesModel)
        {
            return seriesModel.AllIncludedAndExcludedSampleCurves.Select(c => c.CurveModel.CurveOrigin.CycleNumber).ToList();
        }

        [Pure]
        public static FlowChannelKey ToFlowChannelKey(this IFeatureSeriesModel s)
        {
            // Each of the four calls runs Unique separately, so any one of them can throw when the
            // curves disagree.
            return new FlowChannelKey(s.RunId(), s.FlowChannel(), s.FlowCell(), s.SensorgramType());
        }

        [Pure]
        public static FlowChannelNoTypeKey ToFlowChannelNoTypeKey(this IFeatureSeriesModel s)
        {
            return new FlowChannelNoTypeKey(s.RunId(), s.FlowChannel(), s.FlowCell());
        }

        [Pure]
        public static double Rmax(this IFeatureSeriesModel seriesModel)
        {
            // Throws when the current affinity fit has no Rmax value.
            var value = seriesModel.CurrentFitModelAffinity.GetValue(MachineLearningFitParameter.Rmax);

            if (!value.HasValue)
            {
                throw new InvalidOperationException("Fit not valid.");
            }

            return value.Value;
        }

        [Pure]
        public static AffinityPoint MaxPointOrNull(this IFeatureSeriesModel seriesModel, IMarkerProvider markerProvider)
        {
            // Points are built from included and excluded curves, then filtered by the marker
            // provider, so only included points compete. Ties keep the earlier point, so responses
            // 5, 9, 9 select the first 9. The result is null when no point is included.
            var points = seriesModel.AllIncludedAndExcludedSampleCurves.CreateAffinityPointCollection(markerProvider);

            AffinityPoint maxPoint = null;

            foreach (var p in points.Where(p => markerProvider.Included(p.CurveKey)))
            {
                if (maxPoint == null || p.Response > maxPoint.Response)
                {
                    maxPoint = p;
                }
            }

            return maxPoint;
        }

        [Pure]
        private static TResult Unique<TResult>(this IFitSeriesModel seriesModel, Func<IKinCurveModel, TResult> predicate)
        {
            // The curves are materialized once so the emptiness check and the projection see the
            // same sequence.
            var curves = seriesModel.AllIncludedSampleCurves.ToList();

            if (!curves.Any())
            {
                return default;
            }

            var results = curves.Select(predicate).ToList();

            var firstResult = results.First();

            // object.Equals compares values by their own equality and treats two nulls as equal;
            // values 3, 3, 4 throw, while 3, 3, 3 return 3.
            if (!results.All(r => Equals(r, firstResult)))
            {
                throw new InvalidOperationException("Value not unique.");
            }

            return firstResult;
        }
    }
}
