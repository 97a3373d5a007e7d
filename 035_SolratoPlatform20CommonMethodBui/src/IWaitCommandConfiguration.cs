/*
 * Exposes a single ParameterRange, TimeRange, which bounds the wait time.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface IWaitCommandConfiguration
    {
        ParameterRange TimeRange { get; }
    }
}
