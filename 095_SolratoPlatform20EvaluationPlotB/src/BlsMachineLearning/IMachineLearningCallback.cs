/*
 * Callback that updates a machine learning model's column, with a flag for showing it.
 */
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    public interface IMachineLearningCallback
    {
        void UpdateMachineLearningColumn(BlsMachineLearningModel model, bool show);
    }
}
