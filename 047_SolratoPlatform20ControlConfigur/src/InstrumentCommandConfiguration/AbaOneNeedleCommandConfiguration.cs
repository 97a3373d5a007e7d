/*
 * Holds the settings for a one-needle ABA command: an inject configuration and ranges for three
 * analyte volumes, the flow rate and the total volume. All properties are get-only and are set
 * once in the constructor, with no checks.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
	public class AbaOneNeedleCommandConfiguration : IAbaOneNeedleCommandConfiguration
	{
		public IInjectConfiguration InjectConfiguration { get; }
		public ParameterRange AnalyteVolumeA1 { get; }
		public ParameterRange AnalyteVolumeB { get; }
		public ParameterRange AnalyteVolumeA2 { get; }
		public ParameterRange FlowRate { get; }
		public ParameterRange TotalVolume { get; }

		/// <summary>
		/// The constructor takes analyteVolumeA2 before analyteVolumeB, while the properties list B
		/// first; callers must go by this parameter order.
		/// </summary>
		public AbaOneNeedleCommandConfiguration(IInjectConfiguration injectConfiguration,
			ParameterRange analyteVolumeA1, ParameterRange analyteVolumeA2, ParameterRange analyteVolumeB,
			ParameterRange flowRate, ParameterRange totalVolume)
		{
			InjectConfiguration = injectConfiguration;
			AnalyteVolumeA1 = analyteVolumeA1;
			AnalyteVolumeA2 = analyteVolumeA2;
			AnalyteVolumeB = analyteVolumeB;
			FlowRate = flowRate;
			TotalVolume = totalVolume;
		}
	}
}
