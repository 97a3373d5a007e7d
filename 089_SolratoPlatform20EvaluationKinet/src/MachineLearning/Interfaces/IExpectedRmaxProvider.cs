/*
 * Declares a read-only source of an optional expected Rmax value.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    public interface IExpectedRmaxProvider
    {
        double? ExpectedRmax { get; }
    }
}
