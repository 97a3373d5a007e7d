/*
 * Declares the callback a loader uses to hand over a loaded evaluation model or method preview
 * model, plus a read-only accessor for the current evaluation model; MainModel implements both.
 */
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodDialog;
using Solrato.Platform20.Evaluation.HomeBusiness.Models;

namespace Solrato.Platform20.Evaluation.MainBusiness.Models;

public interface IEvaluationLoaderCallback
{
    void EvaluationModelLoaded(EvaluationModel evaluationModel);
    void EvaluationMethodPreviewModelLoaded(EvaluationMethodPreviewModel evaluationMethodPreviewModel);
}

public interface IEvaluationModelProvider
{
    EvaluationModel EvaluationModel { get; }
}
