/*
 * Holds the enhancement command settings: an inject configuration, exposed as
 * EnhancementInjectConfiguration, plus ranges for the injection volume and the injection flow
 * rate, all stored once by the constructor.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
	public class EnhancementCommandConfiguration : IEnhancementCommandConfiguration
	{
		public IInjectConfiguration EnhancementInjectConfiguration { get; private set; }
		public ParameterRange InjectionVolume { get; private set; }
		public ParameterRange InjectionFlowRate { get; private set; }

		public EnhancementCommandConfiguration(IInjectConfiguration injectConfiguration, 
			ParameterRange injectionVolume, ParameterRange injectionFlowRate)
		{
			EnhancementInjectConfiguration = injectConfiguration;
			InjectionVolume = injectionVolume;
			InjectionFlowRate = injectionFlowRate;
		}
	}
}
