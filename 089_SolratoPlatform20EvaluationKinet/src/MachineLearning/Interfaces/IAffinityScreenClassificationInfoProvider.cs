/*
 * Answers questions about a classification type: its display name, an index for comparing order,
 * and whether it is available or read-only.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;

    public interface IAffinityScreenClassificationInfoProvider
    {
        string GetName(ClassificationType internalClassificationType);

        int GetCompareIndex(ClassificationType internalClassificationType);

        bool IsClassificationTypeAvailable(ClassificationType internalClassificationType);

        bool IsClassificationTypeReadOnly(ClassificationType internalClassificationType);
    }
}
