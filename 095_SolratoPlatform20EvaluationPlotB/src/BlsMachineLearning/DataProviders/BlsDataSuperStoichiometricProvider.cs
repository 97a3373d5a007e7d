/*
 * Builds rows for a binary super-stoichiometric classifier from analysis-step curves. Training and
 * prediction share CalculateData and differ only in the label function passed in. Training asks
 * the labels provider given through SetLabelsProvider, while prediction supplies a placeholder.
 * Each sample row has two features: the adjusted early binding response divided by the mean
 * adjusted late binding response of the positive controls in the collection, and a 1/0 flag for
 * AFC adjustment. No rows are produced unless MW adjustments are active and at least one positive
 * control yields a response.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Table;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.DataProviders
{
    internal class BlsDataSuperStoichiometricProvider : IBlsClassificationData
    {
        private readonly BlsFeatureCalculationProvider _calculationProvider;
        /// <summary>
        /// The constructor does not set this field. CalculateLabels dereferences it for every
        /// sample row during training, so SetLabelsProvider must run before CalculateTrainingData
        /// or a NullReferenceException is thrown.
        /// </summary>
        private IBlsLabelsProvider _model;
        private readonly IFeatureAndLabelDataProviderCollection _dataProvider;

        internal BlsDataSuperStoichiometricProvider(BlsFeatureCalculationProvider calculationProvider, IFeatureAndLabelDataProviderCollection dataProvider)
        {
            _calculationProvider = calculationProvider;
            _dataProvider = dataProvider;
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
        /// <summary>
        /// Prediction has no known classes, so a single false label stands in. It keeps the
        /// labels.Any() check in CalculateData passing and gives prediction rows the same label
        /// count as training rows.
        /// </summary>
        private List<bool> PredictLabels(IKey key)
        {
            return new List<bool> { false };
        }

        private IReadOnlyList<BlsDataInputModel> CalculateData(List<IFeatureAndLabelDataProvider> dataProviders, Func<IKey, List<bool>> labelFunction)
        {
            if (_calculationProvider == null || !_calculationProvider.MwAdjustmentsActive) return new List<BlsDataInputModel>();

            var dataProvider = BlsFeatureCalculationProvider.AnalysisReportPoints(dataProviders);

            // The normalizer comes from the whole collection held in _dataProvider, not from the
            // dataProviders argument. If no positive control has an adjusted late binding
            // response, the whole call returns an empty list.
            var bindingLate = CalculateAveragePositiveControlBindingResponse("Analyte binding late");
            if (!bindingLate.HasValue) return new List<BlsDataInputModel>();

            // Only curves whose early binding point is marked as no control count as samples.
            // Controls, and curves that lack that point, are skipped.
            var sampleProvider = BlsFeatureCalculationProvider.SampleReportPoints(dataProvider, "Analyte binding early");
            var results = new List<BlsDataInputModel>();
            foreach (var provider in sampleProvider)
            {
                var features = CalculateFeatures(bindingLate.Value, provider.ReportPoints, provider.ReferenceReportPoints);
                var labels = labelFunction.Invoke(provider.Key);

                // CalculateFeatures returns an empty list when its ratio is NaN, so this check
                // drops those rows.
                if (features.Any() && labels.Any())
                {
                    results.Add(new BlsDataInputModel(provider.RunName, provider.Key.AsString(), features, labels));
                }
            }
            return results;
        }

        private List<bool> CalculateLabels(IKey key)
        {
            var classifications = _model.GetClassifications(key);
            return new List<bool> { classifications.Contains(BlsClassificationTypes.SuperStoichiometric) };
        }

        /// <summary>
        /// Example: an adjusted early response of 40 against an average of 80 gives 0.5, and the
        /// row becomes [0.5, 1] when AFC adjustment is active. A missing adjusted response or a
        /// zero average makes NormalizeValue return NaN, and the resulting empty list drops the
        /// row.
        /// </summary>
        private List<float> CalculateFeatures(double averageBindingResponse, ReportPoints reportPoints, ReportPoints referenceReportPoints)
        {
            var result = new List<float>();
            var singleResponse = BlsFeatureCalculationProvider.NormalizeValue(_calculationProvider.GetAdjustedReportPointResponse(reportPoints, "Analyte binding early"), averageBindingResponse);
            if (float.IsNaN(singleResponse)) return new List<float>();

            result.Add(singleResponse);
            result.Add(_calculationProvider.AfcAdjustmentsActive ? 1 : 0);
            return result;
        }

        private double? CalculateAveragePositiveControlBindingResponse(string type)
        {
            var reportPoints = GetPositiveControls(type);
            return CalculateAverageBindingResponse(reportPoints, type);
        }

        private List<ReportPoints> GetPositiveControls(string type)
        {
            if (_dataProvider == null) return new List<ReportPoints>();
            return _dataProvider.Data.Where(d => d.StepPurpose == CycleDataModel.StepPurposeDataModelType.Analysis)
                                                       .Select(d => d.ReportPoints)
                                                       .Where(r => BlsFeatureCalculationProvider.ControlType(r, type).Equals(ControlDataModelType.PositiveControl)).ToList();
        }

        private double? CalculateAverageBindingResponse(List<ReportPoints> reportPoints, string type)
        {
            var values = new List<double>();
            foreach (var reportPoint in reportPoints)
            {
                var response = _calculationProvider.GetAdjustedReportPointResponse(reportPoint, type);
                if (response != null) values.Add(response.Value);
            }
            // Returns null when no positive control gave a response. CalculateData treats that as
            // no data instead of averaging an empty list.
            return values.Any() ? values.Average() : null;
        }

        /// <summary>
        /// The order of these names must match the order in which CalculateFeatures adds its
        /// values.
        /// </summary>
        public IReadOnlyList<string> FeatureNames => new List<string>
               {
                      "Adjusted binding early / Aver binding late for pos controls",
                   "AFC active"
               };

        public IReadOnlyList<string> LabelNames => new List<string>
               {
                      BlsClassificationDisplayName.ToDisplayName(BlsClassificationTypes.SuperStoichiometric)
               };
    }

}
