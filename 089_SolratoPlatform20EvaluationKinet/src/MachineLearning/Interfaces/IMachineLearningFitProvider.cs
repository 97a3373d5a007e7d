/*
 * Runs a fit on the given fit model and reports the outcome as a bool.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;

    public interface IMachineLearningFitProvider
    {
        bool PerformFit(FitModel fitModel);
    }
}
