/*
 * Holds the settings for an ABA command: one inject configuration plus five ParameterRange limits,
 * covering the pre-injection time, analyte volume, flow rate, post-injection time and total
 * volume. The constructor stores every argument once and the private setters keep them fixed from
 * outside. Nothing is validated, so null arguments are stored as given.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
	public class AbaCommandConfiguration : IAbaCommandConfiguration
	{
		public IInjectConfiguration InjectConfiguration { get; private set; }
		public ParameterRange PreInjectionTime { get; private set; }
		public ParameterRange AnalyteVolume { get; private set; }
		public ParameterRange FlowRate { get; private set; }
		public ParameterRange PostInjectionTime { get; private set; }
		public ParameterRange TotalVolume { get; private set; }

		/// <summary>
		/// All five ranges share one type, so swapped arguments still compile; callers must follow
		/// this parameter order, which matches the property order above.
		/// </summary>
		public AbaCommandConfiguration(IInjectConfiguration injectConfiguration, ParameterRange preInjectionTime, 
			ParameterRange analyteVolume, ParameterRange flowRate, ParameterRange postInjectionTime,
			ParameterRange totalVolume)
		{
			InjectConfiguration = injectConfiguration;
			PreInjectionTime = preInjectionTime;
			AnalyteVolume = analyteVolume;
			FlowRate = flowRate;
			PostInjectionTime = postInjectionTime;
			TotalVolume = totalVolume;
		}
	}
}
