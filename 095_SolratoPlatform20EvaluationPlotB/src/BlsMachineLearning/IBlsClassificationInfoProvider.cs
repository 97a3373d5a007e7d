/*
 * Contract for turning an internal Bls classification type into its name.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    public interface IBlsClassificationInfoProvider
    {
        string GetName(BlsClassificationTypes internalClassificationType);
    }
}
