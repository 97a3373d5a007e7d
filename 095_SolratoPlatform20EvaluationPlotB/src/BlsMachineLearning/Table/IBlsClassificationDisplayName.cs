/*
 * Two-way conversion between Bls classification types and their display names.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Table
{
    public interface IBlsClassificationDisplayName
    {
        string ToDisplayName(BlsClassificationTypes type);
        BlsClassificationTypes ToType(string name);
    }
}
