/*
 * Contract for producing the expected-Rmax message, either as finished text or as the chosen
 * message plus solution names.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning
{
    public interface IExpectedRmaxMessageBuilder
    {
        string BuildExpectedRmaxMessage();
        (ClassifierMessage message, IReadOnlyList<string> solutions) GetExpectedRmaxMessageAndSolutions();
    }
}
