/*
 * Callback that asynchronously applies the evaluation method's prediction and yields prediction
 * results or null.
 */
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.Template
{
    public interface IPlotEvaluationTemplateSequenceCallback
    {
        Task<PredictResults?> ApplyEvaluationMethodPredict();
    }
}
