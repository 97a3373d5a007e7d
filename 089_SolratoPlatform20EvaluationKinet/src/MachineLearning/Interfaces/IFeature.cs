/*
 * Anything with a name, the minimal shape of a feature.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    internal interface IFeature
    {
        string Name { get; }
    }
}
