/*
 * Holds a single integer runtime for the change-all command, set once in the constructor.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
	public class ChangeAllConfiguration : IChangeAllConfiguration
	{
		public int Runtime { get; private set; }

		public ChangeAllConfiguration(int runtime)
		{
			Runtime = runtime;
		}
	}
}
