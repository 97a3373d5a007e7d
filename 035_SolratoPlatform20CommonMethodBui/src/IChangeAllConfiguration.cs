/*
 * Exposes a single integer Runtime setting, with no range attached.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface IChangeAllConfiguration
    {
        int Runtime { get; }
    }
}
