/*
 * Builds the machine learning input for one series. The included sample curves and the globally
 * included but locally excluded curves are each converted to CurveDataModel using the series'
 * affinity range. The largest affinity range response among the included curves is attached to the
 * result. One CurveDataModelFactory, built with the reference curve provider, is reused for every
 * curve.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Factories
{
    internal class SeriesDataModelFactory : ISeriesDataModelFactory
    {
        private readonly CurveDataModelFactory _curveDataModelFactory;

        public SeriesDataModelFactory(IReferenceCurveProvider referenceCurveProvider)
        {
            _curveDataModelFactory = new CurveDataModelFactory(referenceCurveProvider);
        }

        public SeriesDataModel Create(SeriesModel seriesModel)
        {
            var includedCurveDataModels =
                seriesModel.AllIncludedSampleCurves.Select(c => _curveDataModelFactory.Create(c, seriesModel.AffinityRange)).ToList();

            var includedButLocallyExcludedCurveDataModels = seriesModel.AllGloballyIncludedButLocallyExcludedSampleCurves.Select(c => _curveDataModelFactory.Create(c, seriesModel.AffinityRange)).ToList();

            var maxIncludedAffinityRangeResponse = CalculateMaxIncludedAffinityRangeResponse(seriesModel);

            var seriesDataModel = new SeriesDataModel(includedCurveDataModels, includedButLocallyExcludedCurveDataModels, maxIncludedAffinityRangeResponse);

            return seriesDataModel;
        }

        public static double? CalculateMaxIncludedAffinityRangeResponse(SeriesModel seriesModel)
        {
            return CalculateMaxAffinityRangeResponse(seriesModel.AllIncludedSampleCurves);
        }

        private static double? CalculateMaxAffinityRangeResponse(IEnumerable<KinCurveModel> curveModels)
        {
            // Points from all curves are flattened and null entries are dropped. If no points
            // remain, the result is null instead of an exception. For example, curves with
            // responses 1.2 and 3.4 give 3.4.
            var affinityPoints = curveModels.SelectMany(c => c.AffinityPoints).Where(p => p != null).ToList();

            if (!affinityPoints.Any())
            {
                return null;
            }

            return affinityPoints.Max(p => p.Response);
        }
    }
}
