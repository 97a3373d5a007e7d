/*
 * Builds the input rows for a classifier that flags super-stoichiometric binding, one row per
 * sample report point. CalculateTrainingData and CalculatePredictData share CalculateData and
 * differ only in the label function: training asks the labels provider passed to
 * SetLabelsProvider, while prediction supplies a placeholder false. Each row has two features: the
 * early binding response normalized against a reference, and an AFC-adjustment flag. The reference
 * is the average late binding of positive controls in the same run, flow channel, flow cell and
 * sensorgram type, taken from the injected data collection, or the theoretical Rmax when that
 * collection holds no positive controls. Samples whose normalized level comes out NaN are dropped.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.DataProviders;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Table;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotBindingLevelScreenCalculator;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    internal class BlsDataSuperStoichiometricProvider : IBlsClassificationData
    {
        private readonly BlsFeatureCalculationProvider _calculationProvider;

        /// <summary>
        /// Not readonly and not set by the constructor: CalculateLabels dereferences it, so
        /// SetLabelsProvider must be called before CalculateTrainingData.
        /// </summary>
        private IBlsLabelsProvider _model;

        private readonly IFeatureAndLabelDataProviderCollection _dataProvider;

        private readonly IBlsClassificationDisplayName _blsClassificationDisplayName;

        internal BlsDataSuperStoichiometricProvider(BlsFeatureCalculationProvider calculationProvider, IFeatureAndLabelDataProviderCollection dataProvider, IBlsClassificationDisplayName blsClassificationDisplayName)
        {
            _calculationProvider = calculationProvider;
            _dataProvider = dataProvider;
            _blsClassificationDisplayName = blsClassificationDisplayName;
        }

        public void SetLabelsProvider(IBlsLabelsProvider provider)
        {
            _model = provider;
        }

        public IReadOnlyList<BlsDataInputModel> CalculateTrainingData(List<IFeatureAndLabelDataProvider> dataProviders)
        {
            return CalculateData(dataProviders, CalculateLabels);
        }

        public IReadOnlyList<BlsDataInputModel> CalculatePredictData(List<IFeatureAndLabelDataProvider> dataProviders)
        {
            return CalculateData(dataProviders, PredictLabels);
        }

        private List<bool> PredictLabels(IKey key)
        {
            return new List<bool>
            {
                false
            };
        }

        private IReadOnlyList<BlsDataInputModel> CalculateData(List<IFeatureAndLabelDataProvider> dataProviders, Func<IKey, List<bool>> labelFunction)
        {
            // With no calculation provider there is nothing to compute, so the result is an empty
            // list rather than an exception.
            if (_calculationProvider == null)
            {
                return new List<BlsDataInputModel>();
            }

            var analysisReportPoints = BlsFeatureCalculationProvider.AnalysisReportPoints(dataProviders);
            // Positive controls come from the injected _dataProvider collection, not from the
            // dataProviders argument, so the reference groups stay the same whichever samples are
            // passed in.
            var positiveControlGroups = GroupPositiveControlsAndCalculateAverage("Analyte binding late");
            // Positive-control normalization is only used with MW adjustments active; when
            // controls exist but MW adjustments are off, no rows are produced at all. When there
            // are no controls, the Rmax path runs either way.
            if (!_calculationProvider.MwAdjustmentsActive && positiveControlGroups.Any())
            {
                return new List<BlsDataInputModel>();
            }

            var sampleReportPoints = BlsFeatureCalculationProvider.SampleReportPoints(analysisReportPoints, "Analyte binding early");
            var blsDataInputModelList = new List<BlsDataInputModel>();
            foreach (var data in sampleReportPoints)
            {
                var features = CalculateFeatures(data, positiveControlGroups);
                var labels = labelFunction(data.Key);
                // Both label functions return a one-element list, so in practice rows are filtered
                // out only when CalculateFeatures returned an empty list for a NaN level.
                if (features.Any() && labels.Any())
                {
                    // Constructor argument order (run name, key string) matches TrainIdNames, and
                    // the feature and label lists match FeatureNames and LabelNames by position.
                    blsDataInputModelList.Add(new BlsDataInputModel(data.RunName, data.Key.AsString(), features, labels));
                }
            }

            return blsDataInputModelList;
        }

        private List<bool> CalculateLabels(IKey key)
        {
            var classifications = _model.GetClassifications(key);
            return new List<bool>
            {
                classifications.Contains(BlsClassificationTypes.SuperStoichiometric)
            };
        }

        private List<float> CalculateFeatures(IFeatureAndLabelDataProvider data, Dictionary<PositiveControlGroup, double?> positiveControlGroups)
        {
            var features = new List<float>();
            float superStoichiometricLevel;
            if (positiveControlGroups.Any())
            {
                superStoichiometricLevel = CalculateSuperStoichiometricLevelFromPositiveControls(data, positiveControlGroups);
            }
            else
            {
                superStoichiometricLevel = SuperStoichiometricLevelUsingTheoreticRmaxRatio(data);
            }

            // NaN marks a level that could not be normalized; an empty list tells CalculateData to
            // skip the sample.
            if (float.IsNaN(superStoichiometricLevel))
            {
                return new List<float>();
            }

            features.Add(superStoichiometricLevel);
            // Encoded as 1 or 0 so the flag fits the float feature vector.
            features.Add(_calculationProvider.AfcAdjustmentsActive ? 1 : 0);
            return features;
        }

        private float CalculateSuperStoichiometricLevelFromPositiveControls(IFeatureAndLabelDataProvider data, Dictionary<PositiveControlGroup, double?> positiveControlGroups)
        {
            // Built from the same four curve-origin fields as the grouping key in
            // GroupPositiveControlsAndCalculateAverage, so lookups hit the matching control group.
            var group = new PositiveControlGroup(data.Curve.CurveOrigin.RunId, data.Curve.CurveOrigin.FlowChannel, data.Curve.CurveOrigin.FlowCell, data.Curve.CurveOrigin.SensorgramType);
            // May be null when the sample's group has no positive controls; NormalizeValue then
            // receives a null reference.
            var averagePositiveControlBindingResponse = CalculateAveragePositiveControlBindingResponse(positiveControlGroups, group);
            return SuperStoichiometricLevelUsingPositiveControls(averagePositiveControlBindingResponse, data.ReportPoints);
        }

        private float SuperStoichiometricLevelUsingPositiveControls(double? averageBindingResponse, ReportPoints reportPoints)
        {
            var adjustedReportPointResponse = _calculationProvider.GetAdjustedReportPointResponse(reportPoints, "Analyte binding early");
            return BlsFeatureCalculationProvider.NormalizeValue(adjustedReportPointResponse, averageBindingResponse);
        }

        private float SuperStoichiometricLevelUsingTheoreticRmaxRatio(IFeatureAndLabelDataProvider data)
        {
            var injectionTypeAndIndexAndSubIndexModel = BlsMachineLearningInjections.GetInjectionTypeAndIndexAndSubIndexModel();
            var rmax = BindingBehaviorMarkerData.CalculateTheoreticalRmax(data.Curve, injectionTypeAndIndexAndSubIndexModel);
            var response = BlsFeatureCalculationProvider.GetResponse(data.ReportPoints, "Analyte binding early");
            return BlsFeatureCalculationProvider.NormalizeValue(response, rmax);
        }

        private double? CalculateAveragePositiveControlBindingResponse(Dictionary<PositiveControlGroup, double?> positiveControlGroups, PositiveControlGroup group)
        {
            if (!positiveControlGroups.Any())
            {
                return null;
            }

            var containsKey = positiveControlGroups.ContainsKey(group);
            // With AFC adjustments active, a present group uses a fixed reference of 100.0 instead
            // of its measured average. For example, a group averaging 250 is still normalized
            // against 100. Both operands are plain bools, so the non-short-circuit & gives the
            // same result as &&.
            if (_calculationProvider.AfcAdjustmentsActive & containsKey)
            {
                return 100.0;
            }

            if (!containsKey)
            {
                return null;
            }

            // The stored average may itself be null when none of the group's report points had an
            // adjusted response.
            return positiveControlGroups[group];
        }

        private Dictionary<PositiveControlGroup, double?> GroupPositiveControlsAndCalculateAverage(string type)
        {
            if (_dataProvider == null)
            {
                return new Dictionary<PositiveControlGroup, double?>();
            }

            // Keeps only control-surface steps whose report point of the given type is classified
            // as a positive control.
            var list = _dataProvider.Data.Where(delegate (IFeatureAndLabelDataProvider d)
            {
                var stepPurpose = d.StepPurpose;
                var stepPurposeDataModelType = CycleDataModel.StepPurposeDataModelType.ControlSurface;
                return stepPurpose == stepPurposeDataModelType && BlsFeatureCalculationProvider.ControlType(d.ReportPoints, type).Equals(ControlDataModelType.PositiveControl);
            }).ToList();
            var dictionary = new Dictionary<PositiveControlGroup, double?>();
            foreach (var item in list.GroupBy(delegate (IFeatureAndLabelDataProvider g)
            {
                var c = g.Curve;
                var curveOrigin = c.CurveOrigin;
                var runId = curveOrigin.RunId;
                var curveOrigin2 = c.CurveOrigin;
                var flowChannel = curveOrigin2.FlowChannel;
                var curveOrigin3 = c.CurveOrigin;
                var flowCell = curveOrigin3.FlowCell;
                var curveOrigin4 = c.CurveOrigin;
                return new PositiveControlGroup(runId, flowChannel, flowCell, curveOrigin4.SensorgramType);
            }))
            {
                // GroupBy yields each key once, so Add cannot hit a duplicate key here.
                dictionary.Add(item.Key, CalculateAverageBindingResponse(item.Select((IFeatureAndLabelDataProvider g) => g.ReportPoints), type));
            }

            return dictionary;
        }

        /// <summary>
        /// Averages the adjusted responses and skips report points without one. For example,
        /// responses 10, none and 30 give 20. Returns null when no point had a value, so a null
        /// average is distinct from zero.
        /// </summary>
        private double? CalculateAverageBindingResponse(IEnumerable<ReportPoints> reportPoints, string type)
        {
            var list = new List<double>();
            foreach (var reportPoint in reportPoints)
            {
                var adjustedReportPointResponse = _calculationProvider.GetAdjustedReportPointResponse(reportPoint, type);
                if (adjustedReportPointResponse.HasValue)
                {
                    list.Add(adjustedReportPointResponse.Value);
                }
            }

            if (!list.Any())
            {
                return null;
            }

            return list.Average();
        }

        /// <summary>
        /// Training rows are identified by run name and key, prediction rows by key alone.
        /// </summary>
        public IReadOnlyList<string> TrainIdNames
        {
            get
            {
                var result = new string[2]
                {
                    "RunName",
                    "Key"
                };
                return result;
            }
        }

        public IReadOnlyList<string> PredictIdNames => new string[1] { "Key" };

        /// <summary>
        /// Order must match CalculateFeatures: normalized level first, AFC flag second.
        /// </summary>
        public IReadOnlyList<string> FeatureNames =>
            new List<string>
            {
                "Binding early / Aver binding late for pos controls or theoretical Rmax",
                "AFC active"
            };

        /// <summary>
        /// One label name for the single boolean each label function returns.
        /// </summary>
        public IReadOnlyList<string> LabelNames =>
            new List<string>
            {
                _blsClassificationDisplayName.ToDisplayName(BlsClassificationTypes.SuperStoichiometric)
            };
    }
}
