/*
 * Trains and applies the accept/reject classifier for affinity series. Train and Predict both read
 * every visible and hidden series model. Each first stores the median baseline difference and the
 * binding-to-reference averages on the shared feature provider. Each then keeps only steady-state,
 * non-kinetics, non-control series with exactly one non-null affinity point per curve, and builds
 * feature inputs off the calling thread. Train also requires the series to be accepted or
 * rejected, because those series carry labels. When auto-export is on, StorePerformanceData must
 * run before Predict, because Predict's performance export reads the label-only inputs it caches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Helpers;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4
{
  internal sealed class AcceptRejectSubClassifier: ISubClassifier
  {
    /// <summary>
    /// Holds mutable state (median baseline difference and binding-to-reference data) that Train
    /// and Predict overwrite before creating inputs, so the inputs reflect the series set of the
    /// latest call.
    /// </summary>
    private readonly AcceptRejectFeatureProvider _featureProvider;
    private readonly IClassifier _classifier;
    private readonly ISeriesModelProvider _seriesModelProvider;
    private readonly IIntelligentAnalysisDebugConfiguration _configuration;
    private readonly IBaselineDifferenceCalculator _baselineDifferenceCalculator;
    private readonly IBindingToReferenceProvider _bindingToReferenceProvider;
    /// <summary>
    /// Label-only train inputs cached by StorePerformanceData; this stays null until that method
    /// runs with auto-export on, and Predict reads it through a null-forgiving operator.
    /// </summary>
    private List<ITrainInputWithId>? _latestTrainInputsWithoutFeatures;
    
    public bool IsTrainingDataRequiredForPrediction => _classifier.IsTrainingDataRequiredForPrediction;

    public AcceptRejectSubClassifier(
      AcceptRejectFeatureProvider featureProvider,
      IClassifier classifier,
      ISeriesModelProvider seriesModelProvider,
      IIntelligentAnalysisDebugConfiguration configuration,
      IBaselineDifferenceCalculator baselineDifferenceCalculator,
      IBindingToReferenceProvider bindingToReferenceProvider)
    {
      _featureProvider = featureProvider;
      _classifier = classifier;
      _seriesModelProvider = seriesModelProvider;
      _configuration = configuration;
      _baselineDifferenceCalculator = baselineDifferenceCalculator;
      _bindingToReferenceProvider = bindingToReferenceProvider;
    }

    public async Task Train()
    {
      var allSeriesModels = _seriesModelProvider.VisibleAndHiddenSeriesModels;
      // These are computed over all series before filtering, so a feature compares one series with
      // the whole set rather than only with the eligible ones; they must be assigned before
      // CreateTrainInput runs.
      _featureProvider.MedianBaselineDifference = _baselineDifferenceCalculator.CalculateMedian(allSeriesModels);
      _featureProvider.BindingToReferenceData = _bindingToReferenceProvider.CalculateBindingToReferenceAverage(allSeriesModels);
      // Uses the same eligibility rules as Predict plus IsAcceptedOrRejected, so only series that
      // already have a decision become training examples; the list is materialized once and
      // reused.
      var validSeriesModels = allSeriesModels.Where(
        s => s.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics
             && s.FitExistsAffinity
             && s.IsAcceptedOrRejected
             && IsAffinitySteadyState(s)
             && s.HasExactlyOneAffinityPointInAllIncludedAndExcludedCurvesAndItIsNotNull
             && s.IsRefSubOrCorr
             && s.IsNotAControl
      ).ToList();

      // Feature extraction runs through Task.Run, off the calling thread.
      var trainInputs = await Task.Run(
        () => validSeriesModels
          .AsMachineLearningCalculation()
          .Select(s => _featureProvider.CreateTrainInput(s))
          .ToList()
      );
      await DebugHelper.Serialize(
        _configuration.AutoExportTrainPredict,
        _configuration.AutoExportTrainPredictFolder,
        "AffinityScreen",
        "AcceptReject Train",
        _featureProvider.TrainIdNames,
        _featureProvider.LabelNames,
        _featureProvider.FeatureNames,
        trainInputs
      );
      await _classifier.Train(trainInputs, shouldBalance: true, shouldKeepFeatures: true);
    }

    public async Task<PredictResults> Predict()
    {
      var seriesModels = _seriesModelProvider.VisibleAndHiddenSeriesModels;
      _featureProvider.MedianBaselineDifference = _baselineDifferenceCalculator.CalculateMedian(seriesModels);
      _featureProvider.BindingToReferenceData = _bindingToReferenceProvider.CalculateBindingToReferenceAverage(seriesModels);
      // Unlike Train, there is no accepted/rejected requirement here, so any eligible series gets
      // a prediction, labelled or not.
      var validSeriesModels = seriesModels.Where(
        s => s.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics
             && s.FitExistsAffinity
             && IsAffinitySteadyState(s)
             && s.HasExactlyOneAffinityPointInAllIncludedAndExcludedCurvesAndItIsNotNull
             && s.IsRefSubOrCorr
             && s.IsNotAControl
      ).ToList();
      var predictInputs = await Task.Run(
        () => validSeriesModels
          .AsMachineLearningCalculation()
          .Select(s => _featureProvider.CreatePredictInput(s))
          .ToList()
      );
      
      var predictOutputs = await _classifier.Predict(predictInputs);

      // The performance export compares these outputs with the cached label-only inputs and
      // returns immediately when auto-export is off.
      await SerializePerformanceData(predictOutputs);

      await DebugHelper.Serialize(
        _configuration.AutoExportTrainPredict,
        _configuration.AutoExportTrainPredictFolder,
        "AffinityScreen",
        "AcceptReject Predict",
        _featureProvider.PredictIdNames,
        _featureProvider.LabelNames,
        _featureProvider.FeatureNames,
        predictInputs,
        predictOutputs
      );
      // A count mismatch means some eligible series got no output; for example, 10 eligible series
      // with 8 outputs yields AnyOrNonePredicted with the MissingAffinityFit message, while 10 of
      // 10 yields AllPredictedWithChanges.
      bool isAllPredicted = validSeriesModels.Count == predictOutputs.Count;
      // Outputs are applied against the full series list, not only the eligible subset, and the
      // resulting changes are returned in both cases.
      var machineLearningChanges = await AcceptRejectPredictionApplier.Apply(seriesModels, predictOutputs);
      return isAllPredicted ? PredictResults.AllPredictedWithChanges(machineLearningChanges) : PredictResults.AnyOrNonePredicted(machineLearningChanges, ClassifierMessage.MissingAffinityFit);
    }

    /// <summary>
    /// Rechecks the non-kinetics purpose before asking the fit helper whether the current fit is
    /// steady state.
    /// </summary>
    private static bool IsAffinitySteadyState(SeriesModel seriesModel)
    {
      return seriesModel.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics
        && MachineLearningFitHelper.IsCurrentSteadyState(seriesModel);
    }

    /// <summary>
    /// Caches label-only inputs for the performance export, using the same filter as Train; does
    /// nothing when auto-export is off, which leaves any earlier cache in place.
    /// </summary>
    public async Task StorePerformanceData()
    {
      if (!_configuration.AutoExportTrainPredict)
      {
        return;
      }
      _latestTrainInputsWithoutFeatures = await Task.Run(
        () => _seriesModelProvider.VisibleAndHiddenSeriesModels
          .AsMachineLearningCalculation()
          .Where(
            s => s.KineticsAffinityPurpose != KineticsAffinityPurpose.Kinetics
                 && s.FitExistsAffinity
                 && s.IsAcceptedOrRejected
                 && IsAffinitySteadyState(s)
                 && s.HasExactlyOneAffinityPointInAllIncludedAndExcludedCurvesAndItIsNotNull
                 && s.IsRefSubOrCorr
                 && s.IsNotAControl
          )
          .Select(s => _featureProvider.CreateTrainInputWithoutFeatures(s))
          .ToList()
      );
    }

    private async Task SerializePerformanceData(IReadOnlyList<IPredictOutputWithHashCode> predictOutputs)
    {
      if (!_configuration.AutoExportTrainPredict)
      {
        return;
      }
      // Measures are computed from the cached train labels and the new prediction outputs, then
      // exported together with the plot text.
      var performance = await Task.Run(() => new ProbabilityPerformanceMeasureProvider(0.3f, 0.7f));
      (string performancePlotText, var performanceData) = await Task.Run(() => performance.CalculateMeasures(_latestTrainInputsWithoutFeatures!, predictOutputs, _featureProvider.LabelNames));
      await DebugHelper.Serialize(
        _configuration.AutoExportTrainPredict,
        _configuration.AutoExportTrainPredictFolder,
        "AffinityScreen",
        "AcceptReject Performance",
        performancePlotText,
        performanceData
      );
    }
  }
}
