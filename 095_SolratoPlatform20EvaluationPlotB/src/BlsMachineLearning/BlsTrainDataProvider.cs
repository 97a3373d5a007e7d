/*
 * Declares an internal class with no members and no behaviour.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    class BlsTrainDataProvider
    {
    }
}
