/*
 * Exposes two ParameterRange bounds, TempRange and TempTrayRange, and nothing else.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface ITempsConfiguration
    {
        ParameterRange TempRange { get; }
        ParameterRange TempTrayRange { get; }
    }
}
