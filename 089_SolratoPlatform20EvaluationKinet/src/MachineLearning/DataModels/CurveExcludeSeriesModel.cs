/*
 * Wraps a SeriesModel for curve exclusion. It copies the globally included sample curves into a
 * list at construction, while every other property reads live from the wrapped series.
 * CreateFitModel asks the injected creator for a new affinity fit model based on the series'
 * current fit settings.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
    internal sealed class CurveExcludeSeriesModel
    {
        private readonly SeriesModel _seriesModel;

        private readonly IMachineLearningFitModelCreator _fitModelCreator;

        /// <summary>
        /// The lock is static, so copies taken by all instances are serialized against each other,
        /// not only within one instance.
        /// </summary>
        private static readonly object Lock = new object();

        public string GroupKey => _seriesModel.GroupKey;

        public int MaxNoInjections => _seriesModel.MaxNoInjections;

        public IReadOnlyCollection<KinCurveModel> AllGloballyIncludedSampleCurves { get; }

        public SeriesMachineLearningModel MachineLearning => _seriesModel.MachineLearning;

        public CurveExcludeSeriesModel(SeriesModel seriesModel, IMachineLearningFitModelCreator fitModelCreator)
        {
            _seriesModel = seriesModel;
            _fitModelCreator = fitModelCreator;

            AllGloballyIncludedSampleCurves = GetAllGloballyIncludedSampleCurves(seriesModel);
        }

        private static IReadOnlyCollection<KinCurveModel> GetAllGloballyIncludedSampleCurves(SeriesModel seriesModel)
        {
            lock (Lock)
            {
                return seriesModel.AllGloballyIncludedSampleCurves.ToList();
            }
        }

        public FitModelAffinity CreateFitModel()
        {
            // The remaining creator arguments are passed as null and false.
            return _fitModelCreator.CreateFitModel(_seriesModel, _seriesModel.CurrentFitModelAffinity.Settings, null, false);
        }

        /// <summary>
        /// Returns the series' RunName under the name RunId.
        /// </summary>
        public string RunId => _seriesModel.RunName;
    }
}
