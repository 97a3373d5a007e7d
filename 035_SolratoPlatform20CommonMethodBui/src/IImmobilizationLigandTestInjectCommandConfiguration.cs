/*
 * Holds only a mix configuration and the inject configuration used for the ligand.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface IImmobilizationLigandTestInjectCommandConfiguration
    {
        IMixCommandConfiguration Mix { get; }
        IInjectConfiguration LigandConfiguration { get; }
    }
}
