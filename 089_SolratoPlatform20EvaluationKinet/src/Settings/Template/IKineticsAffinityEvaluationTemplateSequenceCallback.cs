/*
 * Calls a kinetics/affinity template sequence makes back into its host: apply the initial constant
 * Rmax control, predict and fit series asynchronously, and fetch an expected Rmax message with its
 * solutions. The message is nullable, so there may be none.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
    using System.Collections.Generic;

    public interface IKineticsAffinityEvaluationTemplateSequenceCallback
    {
        void ApplyEvaluationMethodInitialConstantRmaxControl();

        Task<PredictResults> ApplyEvaluationMethodPredict();

        Task FitSeries(ReadOnlyCollection<SeriesModel> seriesModels);

        (ClassifierMessage?, IReadOnlyList<string>) GetExpectedRmaxMessageAndSolutions();
    }
}
