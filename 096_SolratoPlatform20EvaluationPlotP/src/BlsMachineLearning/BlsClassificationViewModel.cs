/*
 * Defines a class whose only member is a parameterless constructor that does nothing, so it
 * carries no state or behaviour.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    public class BlsClassificationViewModel
    {
        public BlsClassificationViewModel()
        {
        }
    }
}
