/*
 * Provides one inject configuration for regular injections and a separate one for the last
 * injection.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface ISolventCorrectionClassicCommandConfiguration
    {
        IInjectConfiguration RegularInject { get; }
        IInjectConfiguration LastInject { get; }
    }
}
