/*
 * Holds the single flow-rate range for the flow command, set once in the constructor.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
	public class FlowCommandConfiguration : IFlowCommandConfiguration
	{
		public ParameterRange FlowRange{ get; private set; }

		public FlowCommandConfiguration(ParameterRange flowRange)
		{
			FlowRange = flowRange;
		}
	}
}
