/*
 * Runs the template evaluation steps for a kinetics/affinity model in a fixed order. The callback
 * first applies the initial constant Rmax control, then series are fitted, then machine-learning
 * prediction runs. Fitting is requested only when some visible or hidden series reports a required
 * fit, and all fits are then allowed on every series either way. Prediction runs only when machine
 * learning is enabled. The expected-Rmax message and the prediction message are written to the
 * logger under the model's name.
 */
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
    /// <exclude />
    public sealed class KineticsAffinityEvaluationTemplateSequence : IEvaluationTemplateSequence
    {
        private readonly KineticsAffinityModel _model;
        private readonly IEvaluationTemplateLogger _logger;
        private readonly IKineticsAffinityEvaluationTemplateSequenceCallback _callback;

        public KineticsAffinityEvaluationTemplateSequence(
            KineticsAffinityModel model,
            IEvaluationTemplateLogger logger,
            IKineticsAffinityEvaluationTemplateSequenceCallback callback)
        {
            _model = model;
            _logger = logger;
            _callback = callback;
        }

        public async Task Run()
        {
            _callback.ApplyEvaluationMethodInitialConstantRmaxControl();
            // Each step is awaited, so fitting finishes before prediction starts.
            await ApplyEvaluationMethodFitSeries();
            await ApplyEvaluationMethodPrediction();
        }

        private async Task ApplyEvaluationMethodFitSeries()
        {
            if (ApplyEvaluationMethodFitSeriesStep1())
            {
                // The series are copied into a list and passed read-only, so the callback sees a
                // fixed snapshot.
                await _callback.FitSeries(_model.VisibleAndHiddenSeriesModels.ToList().AsReadOnly());
            }

            // Fits are allowed again even when no fit was needed.
            ApplyEvaluationMethodFitSeriesStep2();
        }

        public bool ApplyEvaluationMethodFitSeriesStep1()
        {
            return CheckIsAnyFitRequiredByMethod();
        }

        public void ApplyEvaluationMethodFitSeriesStep2()
        {
            // ToList snapshots the series before each one is changed.
            _model.VisibleAndHiddenSeriesModels.ToList().ForEach(s => s.AllowAllFits());
        }

        private bool CheckIsAnyFitRequiredByMethod()
        {
            return _model.VisibleAndHiddenSeriesModels.Any(s => s.IsAnyFitRequired);
        }

        private async Task ApplyEvaluationMethodPrediction()
        {
            if (!ApplyEvaluationMethodPredictionStep1())
            {
                return;
            }

            var (expectedRmaxMessage, problemDescriptions) = _callback.GetExpectedRmaxMessageAndSolutions();
            // Nothing is logged when the callback returns no expected-Rmax message, but prediction
            // still runs.
            if (expectedRmaxMessage != null)
            {
                // ItemName is set before Add so the entry is attributed to this model.
                _logger.ItemName = _model.Name;
                _logger.Add(expectedRmaxMessage.Value.ToEvaluationTemplateMessageType(),
                    problemDescriptions.ToArray());
            }

            var predictResult = await _callback.ApplyEvaluationMethodPredict();
            ApplyEvaluationMethodPredictionStep2(predictResult, _model, _logger);
        }

        private bool ApplyEvaluationMethodPredictionStep1()
        {
            return _model.ClassifierWithDataManagerModel.MachineLearningSettingsModel.UseMachineLearning;
        }

        private static void ApplyEvaluationMethodPredictionStep2(PredictResults predictResult,
            IEvaluationItemNameProvider model, IEvaluationTemplateLogger evaluationTemplateLogger)
        {
            evaluationTemplateLogger.ItemName = model.Name;
            // An Empty classifier message is not logged, though ItemName has already been set.
            if (predictResult.Message != ClassifierMessage.Empty)
            {
                evaluationTemplateLogger.Add(predictResult.Message.ToEvaluationTemplateMessageType());
            }
        }
    }
}
