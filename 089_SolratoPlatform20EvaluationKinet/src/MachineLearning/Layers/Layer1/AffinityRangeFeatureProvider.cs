/*
 * Turns one series into a fixed row of nine float features for the affinity-range model, for both
 * training and prediction. CreatePredictInput builds a data model through the injected factory,
 * computes the features in the order of FeatureNamesStatic and rejects any row of the wrong
 * length. CreateTrainInput reuses that feature row and adds a single boolean label taken from the
 * series' selected affinity-range position. Training rows are keyed by RunName plus GroupKey,
 * while prediction rows are keyed by GroupKey alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer1.Features;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer1
{
    internal sealed class AffinityRangeFeatureProvider : ISeriesFeatureProvider
    {
        private readonly ISeriesDataModelFactory _seriesDataModelFactory;

        public IReadOnlyList<string> TrainIdNames => new[] { "RunName", "GroupKey" };

        public IReadOnlyList<string> PredictIdNames => new[] { "GroupKey" };

        public static IReadOnlyList<string> LabelNamesStatic { get; } = new[] { "IsBE" };

        public IReadOnlyList<string> LabelNames => LabelNamesStatic;

        public static IReadOnlyList<string> FeatureNamesStatic { get; } =
            new[] {"QuartileAssocSlope", "QuartileSlopeBE",
                "QuartileSE/BL", "ConcRatioMaxBESlope",
                "Max - Min BE / Expected Rmax", "Quartile association linear curve error",
                "ContinuousBindingLateSlopeOrder", "ContinuousBindingEarlyResponseOrder",
                "QuartileSlopeBL"};

        public IReadOnlyList<string> FeatureNames => FeatureNamesStatic;

        public AffinityRangeFeatureProvider(ISeriesDataModelFactory seriesDataModelFactory)
        {
            _seriesDataModelFactory = seriesDataModelFactory;
        }

        /// <summary>
        /// Create train input for labeled data.
        /// </summary>
        public ITrainInputWithId CreateTrainInput(IFeatureSeriesModel seriesModel)
        {
            // Features are computed once through the prediction path and read back, so the cast
            // only succeeds if the object from PredictInputFactory implements IFeaturesAsProperty;
            // otherwise it throws InvalidCastException.
            return CreateTrainInput(seriesModel, ((IFeaturesAsProperty)CreatePredictInput(seriesModel)).Features);
        }
        
        private static ITrainInputWithId CreateTrainInput(IFeatureSeriesModel seriesModel, IReadOnlyList<float> features)
        {
            // The single label is whether the selected range's relative position counts as an
            // assigned affinity-range classification, matching the one entry in LabelNamesStatic.
            bool[] assignedFromClassification = {AffinityRangePositionConverter.
                ConvertToIsAffinityRangePositionClassificationAssigned(
                seriesModel.SelectedAffinityRange.RelativePosition) };
            return TrainInputWithIdFactory.Create(RowIdentifierFactory.Create(seriesModel.RunName, seriesModel.GroupKey),
                    assignedFromClassification, features);
        }
        
        public ITrainInputWithId CreateTrainInputWithoutFeatures(IFeatureSeriesModel seriesModel)
        {
            // Produces a row with the same identifier and label but an empty feature list,
            // skipping all feature calculation.
            return CreateTrainInput(seriesModel, new List<float>());
        }

        public IPredictInput CreatePredictInput(IFeatureSeriesModel seriesModel)
        {
            var features = CalculateFeatures(_seriesDataModelFactory.Create(seriesModel), seriesModel);
            // Guards against CalculateFeatures and FeatureNamesStatic drifting apart; with nine
            // names, any row that is not exactly nine long throws instead of misaligning columns.
            if (features.Count != FeatureNames.Count)
            {
                throw new InvalidOperationException("Invalid calculated number of features.");
            }

            return PredictInputFactory.Create(RowIdentifierFactory.Create(seriesModel.GroupKey),
                features);
        }

        private static List<float> CalculateFeatures(SeriesDataModel seriesData, IFeatureSeriesModel seriesModel)
        {
            // Must be in same order as in FeatureNamesStatic.
            var featureValues = new List<double?>
            {
                QuartileAssocSlope.Calculate(seriesData),
                QuartileSlopeBindingEarly.Calculate(seriesData),
                QuartileStabilityEarlyByBindingLate.Calculate(seriesData, seriesModel),
                ConcRatioMaxBindingEarlySlope.Calculate(seriesData),
                MaxBindingEarlyByExpectedRmax.Calculate(seriesData),
                QuartileAssocLinearError.Calculate(seriesData, seriesModel),
                ContinuousBindingLateSlopeOrder.Calculate(seriesData),
                ContinuousBindingEarlyResponseOrder.Calculate(seriesData),
                QuartileSlopeBindingLate.Calculate(seriesData)
            };

            // A feature that could not be computed returns null and becomes NaN here, so the row
            // length never shrinks; values are narrowed from double to float.
            return featureValues.ConvertAll(v => (float) (v ?? double.NaN));
        }
    }
}
