/*
 * Holds the capture command settings: an inject configuration plus volume and flow-rate ranges.
 * The constructor stores each one once, and the inject configuration is exposed as
 * CaptureInjectConfiguration.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
	public class CaptureCommandConfiguration : ICaptureCommandConfiguration
	{
		public IInjectConfiguration CaptureInjectConfiguration { get; private set; }
		public ParameterRange VolumeRange { get; private set; }
		public ParameterRange FlowRateRange { get; private set; }

		public CaptureCommandConfiguration(IInjectConfiguration injectConfiguration, ParameterRange volumeRange, ParameterRange flowRateRange)
		{
			CaptureInjectConfiguration = injectConfiguration;
			VolumeRange = volumeRange;
			FlowRateRange = flowRateRange;
		}
	}
}
