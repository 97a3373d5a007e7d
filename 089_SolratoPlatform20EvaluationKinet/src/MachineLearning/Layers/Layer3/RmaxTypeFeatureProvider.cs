/*
 * Builds the training and prediction rows for a model that decides whether a series is classified
 * as having a constant Rmax. CreatePredictInput checks the series, creates its data model and a
 * fit results provider, then computes six ratio features whose order matches FeatureNames.
 * Training rows reuse that path and add one boolean label read from the currently assigned
 * classifications. Training rows are keyed by run name and group key, prediction rows by group key
 * alone, so the prediction applier can map outputs back by group key.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer3
{
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer3.Features;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
    using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
    using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal sealed class RmaxTypeFeatureProvider : ISeriesFeatureProvider
    {
        /// <summary>
        /// Each entry yields one label, in this order, so this collection and LabelNames must stay
        /// the same length and order.
        /// </summary>
        private static readonly IReadOnlyCollection<ClassificationType> RmaxTypeClassificationTypes =
            new[] { ClassificationType.ConstantRmax };

        private readonly ISeriesDataModelFactory _seriesDataModelFactory;

        private readonly IMachineLearningFitModelBuilder _fitModelBuilder;

        public IReadOnlyList<string> TrainIdNames => new[] { "RunName", "GroupKey" };

        public IReadOnlyList<string> PredictIdNames => new[] { "GroupKey" };

        public IReadOnlyList<string> LabelNames => new[] { "Constant Rmax" };

        public IReadOnlyList<string> FeatureNames => FeatureNamesStatic;

        /// <summary>
        /// This order is the contract with CalculateFeatures, and CreatePredictInput rejects any
        /// result whose count differs from this list.
        /// </summary>
        private static IReadOnlyList<string> FeatureNamesStatic { get; } = new List<string>
        {
            "Rmax / Expected Rmax",
            "Max - min affinity range / Expected Rmax",
            "KD (fitted Rmax) / Max conc",
            "KD (constant Rmax) / Max conc",
            "KD (fitted Rmax) / KD (constant Rmax)",
            "Chi² (fitted) / Chi² (constant Rmax)",
        };

        public RmaxTypeFeatureProvider(
            ISeriesDataModelFactory seriesDataModelFactory,
            IMachineLearningFitModelBuilder fitModelBuilder)
        {
            _seriesDataModelFactory = seriesDataModelFactory;

            _fitModelBuilder = fitModelBuilder;
        }

        public ITrainInputWithId CreateTrainInput(IFeatureSeriesModel seriesModel)
        {
            // Because this goes through CreatePredictInput, training rows pass the same validation
            // and throw for single cycle affinity series too.
            var predictInput = CreatePredictInput(seriesModel);

            return CreateTrainInputWithId(seriesModel, predictInput.Features);
        }

        public ITrainInputWithId CreateTrainInputWithoutFeatures(IFeatureSeriesModel seriesModel)
        {
            // Skips validation and feature computation entirely, so the row carries only its id
            // and labels.
            var emptyFeatures = new List<float>();

            return CreateTrainInputWithId(seriesModel, emptyFeatures);
        }

        private static ITrainInputWithId CreateTrainInputWithId(IFeatureSeriesModel seriesModel, IReadOnlyList<float> features)
        {
            var rowId = RowIdentifierFactory.Create(seriesModel.RunName, seriesModel.GroupKey);

            var labels = CreateLabels(seriesModel);

            return TrainInputWithIdFactory.Create(rowId, labels, features);
        }

        private static IReadOnlyList<bool> CreateLabels(IFeatureSeriesModel seriesModel)
        {
            // A set makes each Contains check below constant time, and duplicates among the
            // assigned types collapse.
            var allAssignedTypes = new HashSet<ClassificationType>(seriesModel
                .MachineLearning
                .Classifications
                .GetAllAssigned(ApplicationVersionFilter.Selected));

            // With ConstantRmax assigned this gives [true], otherwise [false].
            var labels = RmaxTypeClassificationTypes
                .Select(c => allAssignedTypes.Contains(c))
                .ToList();

            return labels;
        }

        public IPredictInput CreatePredictInput(IFeatureSeriesModel seriesModel)
        {
            ValidateForPredict();

            var seriesData = _seriesDataModelFactory.Create(seriesModel);

            // A fresh provider is built for every series and passed to each feature calculation
            // that takes one.
            var fitProvider = new CopiedSettingsFitResultsProvider(_fitModelBuilder);

            var features = CalculateFeatures(seriesModel, seriesData, fitProvider);

            // Guards against CalculateFeatures and FeatureNames drifting apart.
            if (features.Count != FeatureNames.Count)
            {
                throw new InvalidOperationException("Invalid calculated number of features.");
            }

            return PredictInputFactory.Create(RowIdentifierFactory.Create(seriesModel.GroupKey), features);

            void ValidateForPredict()
            {
                // The property must be true for the series, otherwise the call throws before any
                // data model or feature is built.
                if (!seriesModel.HasExactlyOneAffinityPointInAllIncludedAndExcludedCurvesAndItIsNotNull)
                {
                    throw new InvalidOperationException("Single cycle affinity is not supported.");
                }
            }
        }

        private List<float> CalculateFeatures(IFeatureSeriesModel seriesModel, SeriesDataModel seriesData, CopiedSettingsFitResultsProvider copiedSettingsFitResultsProvider)
        {
            var features = new List<double?>
            {
                RmaxByExpectedRmaxForCR.Calculate(seriesModel, copiedSettingsFitResultsProvider),
                MaxMinAffinityRangeByExpectedRmaxForCR.Calculate(seriesModel),
                KDFittedRmaxByMaxConc.Calculate(seriesModel, seriesData, copiedSettingsFitResultsProvider),
                KDConstRmaxByMaxConc.Calculate(seriesModel, seriesData, copiedSettingsFitResultsProvider),
                KDFittedRmaxByKDConstRmaxForCR.Calculate(seriesModel, copiedSettingsFitResultsProvider),
                Chi2FittedRmaxByChi2Const.Calculate(seriesModel, copiedSettingsFitResultsProvider),
            };

            // A feature that could not be computed comes back null and becomes float NaN, so the
            // row keeps all six positions; for example [0.8, null, ...] becomes [0.8f, NaN, ...].
            var featuresFloat = features
                .ConvertAll(v => (float)(v ?? double.NaN));

            return featuresFloat;
        }
    }
}
