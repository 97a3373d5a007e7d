/*
 * Holds the settings for a dual command: an inject configuration and ranges for the pre-injection
 * time and volume, analyte volume, total volume, flow rate, and two dissociation times.
 * DissociationTime10And40Hz sits next to DissociationTime as a separate range. All properties are
 * get-only and are set once in the constructor.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
	public class DualCommandConfiguration : IDualCommandConfiguration
	{
		public IInjectConfiguration InjectConfiguration { get; }
		public ParameterRange PreInjectionTime { get; }
		public ParameterRange PreInjectionVolume { get; }
		public ParameterRange AnalyteVolume { get; }
		public ParameterRange TotalVolume { get; }
		public ParameterRange FlowRate { get; }
		public ParameterRange DissociationTime { get; }
		public ParameterRange DissociationTime10And40Hz { get; }

		/// <summary>
		/// Seven ranges share one type, so positional mistakes compile; note that totalVolume comes
		/// before flowRate and that the two dissociation ranges come last.
		/// </summary>
		public DualCommandConfiguration(IInjectConfiguration injectConfiguration, ParameterRange preInjectionTime, ParameterRange preInjectionVolume, ParameterRange analyteVolume, 
			ParameterRange totalVolume, ParameterRange flowRate, ParameterRange dissociationTime, ParameterRange dissociationTime10And40Hz)
		{
			InjectConfiguration = injectConfiguration;
			PreInjectionTime = preInjectionTime;
			PreInjectionVolume = preInjectionVolume;
			AnalyteVolume = analyteVolume;
			TotalVolume = totalVolume;
			FlowRate = flowRate;
			DissociationTime = dissociationTime;
			DissociationTime10And40Hz = dissociationTime10And40Hz;
		}
	}
}
