/*
 * Runs the machine-learning step of applying an evaluation template to a plot. When the model's
 * settings enable machine learning, it awaits a prediction from the callback and logs the
 * resulting classifier message under the plot's name. When machine learning is off, the callback
 * is never called and nothing is logged.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using System.Threading.Tasks;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.Template
{
    public sealed class PlotEvaluationTemplateSequence : IEvaluationTemplateSequence
    {
        private readonly PlotModel _model;

        private readonly IEvaluationTemplateLogger _logger;

        private readonly IPlotEvaluationTemplateSequenceCallback _callback;

        public PlotEvaluationTemplateSequence(PlotModel model, IEvaluationTemplateLogger logger, IPlotEvaluationTemplateSequenceCallback callback)
        {
            _model = model;
            _logger = logger;
            _callback = callback;
        }

        public async Task Run()
        {
            await ApplyEvaluationMethodPrediction();
        }

        private async Task ApplyEvaluationMethodPrediction()
        {
            if (ApplyEvaluationMethodPredictionStep1())
            {
                // Step 2 runs only after the awaited prediction completes, so the logger is
                // updated with the finished result.
                ApplyEvaluationMethodPredictionStep2(await _callback.ApplyEvaluationMethodPredict(), _model, _logger);
            }
        }

        private bool ApplyEvaluationMethodPredictionStep1()
        {
            return _model.MachineLearningModel.MachineLearningSettingsModel.UseMachineLearning;
        }

        private static void ApplyEvaluationMethodPredictionStep2(PredictResults predictResult, IEvaluationItemNameProvider model, IEvaluationTemplateLogger evaluationTemplateLogger)
        {
            // The item name is set before any message is added so the entry is attributed to this
            // plot; it is set even when no message follows.
            evaluationTemplateLogger.ItemName = model.Name;
            // A null result or the NoMessageSet value adds no log entry.
            if (predictResult != null && predictResult.Message != ClassifierMessage.NoMessageSet)
            {
                evaluationTemplateLogger.Add(ClassifierMessageConverter.ToEvaluationTemplateMessageType(predictResult.Message));
            }
        }
    }
}
