using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.DataProviders
{
    /// <summary>
    /// Model for holding information for BLS and providing it in an easier to digest format
    /// </summary>
    internal class BlsDataInputModel
    {
        internal string Key { get; }
        internal string RunName { get; }
        internal List<float> Features { get; }
        internal List<bool> Labels { get; }

        internal BlsDataInputModel(string runName, string key, List<float> features, List<bool> labels)
        {
            this.RunName = runName;
            this.Key = key;
            this.Features = features;
            this.Labels = labels;
        }
    }

    /// <summary>
    /// Provides BLS Classification data formatted correctly for the machine learning lib.
    /// </summary>
    internal class BlsDataProvider : IBlsDataProvider
    {

        private readonly IBlsClassificationData _handler;

        internal BlsDataProvider(IBlsClassificationData handler)
        {
            _handler = handler;
        }

        /// <summary>
        /// Converts our FeatureAndLabelDataProviders to IPredictInputs for the machine learning lib
        /// </summary>
        /// <param name="dataProviders">The list of data providers</param>
        /// <returns>A list of predict inputs suitable for the ML lib</returns>
        public IReadOnlyList<IPredictInput> CalculatePredictData(List<IFeatureAndLabelDataProvider> dataProviders)
        {
            // Each input is keyed by the data's string key, so a prediction result can be matched
            // back to its curve.
            return _handler.CalculatePredictData(dataProviders).Select(data => PredictInputFactory.Create(PredictKeyFactory.CreateStringKey(data.Key), data.Features)).ToList();
        }

        /// <summary>
        /// Converts our FeatureAndLabelDataProviders to ITrainInputWithId for the machine learning lib
        /// </summary>
        /// <param name="dataProviders">The list of data providers</param>
        /// <returns>A list of training inputs suitable for the ML lib</returns>
        public IReadOnlyList<ITrainInputWithId> CalculateTrainingData(List<IFeatureAndLabelDataProvider> dataProviders)
        {
            // Training inputs also carry the run name, which keeps records from different runs
            // apart even when their keys match.
            return _handler.CalculateTrainingData(dataProviders).Select(data => TrainInputWithIdFactory.Create(data.RunName, data.Key, data.Labels, data.Features)).ToList();
        }

        public void SetLabelsProvider(IBlsLabelsProvider provider)
        {
            // The labels provider is handed on to the handler; training data built before this
            // call does not use it.
            _handler.SetLabelsProvider(provider);
        }

        public IReadOnlyList<string> LabelNames => _handler.LabelNames;

        public IReadOnlyList<string> FeatureNames => _handler.FeatureNames;
    }

    /// <summary>
    /// Converts IFeaturesAndLabelDataProvider to BlsDataInputModels so that BlsClassification and BlsLabelsProviders are not dependent upon the ML library
    /// </summary>
    public class BlsFeatureAndLabelDataProvider : IFeatureAndLabelDataProvider
    {
        private readonly ICurveModel _curve;
        private readonly IReferenceCurveProvider _referenceCurveProvider;
        private readonly IMachineLearningCurves _curvesProvider;

        public IKey Key => _curve.CurveKey;

        public CycleDataModel.StepPurposeDataModelType StepPurpose => _curve.CurveOrigin.AnalysisStepPurpose;

        public ReportPoints ReportPoints => _curve.ReportPoints;

        /// <summary>
        /// Null when no reference curve is found for this curve.
        /// </summary>
        public ReportPoints ReferenceReportPoints => _referenceCurveProvider.GetReferenceCurve(_curve)?.ReportPoints;

        public ICurveModel Curve => _curve;

        /// <summary>
        /// Worked out again on every read by scanning all curves in the run.
        /// </summary>
        public ReportPoints NextCurveReportPoints => GetNextCurveReportPoints(_curve);

        public string RunName { get; }

        public BlsFeatureAndLabelDataProvider(ICurveModel curve, IReferenceCurveProvider referenceCurveProvider, IMachineLearningCurves curvesProvider, string runName)
        {
            _curve = curve;
            _referenceCurveProvider = referenceCurveProvider;
            _curvesProvider = curvesProvider;
            RunName = runName;
        }

        private ICurveModel GetNextCurve(short cycle, FlowCellType flowCell, short flowChannel)
        {
            // The next curve is the one with the lowest cycle number above this cycle on the same
            // flow cell and flow channel, counting only curves whose analyte baseline exists. For
            // cycles 3, 5 and 7 where 5 has no baseline, cycle 3 is followed by 7.
            return _curvesProvider
                .GetAllCurvesInRun()
                .Where(c => c.CurveOrigin.FlowCell.Equals(flowCell) && c.CurveOrigin.FlowChannel.Equals(flowChannel) && BlsFeatureCalculationProvider.DoesAnalyteBaselineExist(c.ReportPoints))
                .OrderBy(c => c.CurveOrigin.CycleNumber)
                .FirstOrDefault(c => c.CurveOrigin.CycleNumber > cycle);
        }

        private ReportPoints GetNextCurveReportPoints(ICurveModel curve)
        {
            // Null when no later cycle qualifies, such as for the last cycle on a channel.
            return GetNextCurve(curve.CurveOrigin.CycleNumber, curve.CurveOrigin.FlowCell, curve.CurveOrigin.FlowChannel)?.ReportPoints;
        }
    }
}
