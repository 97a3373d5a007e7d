/*
 * Exposes one ParameterRange, FlowRange, which bounds the allowed flow values.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface IFlowCommandConfiguration
    {
        ParameterRange FlowRange { get; }
    }
}
