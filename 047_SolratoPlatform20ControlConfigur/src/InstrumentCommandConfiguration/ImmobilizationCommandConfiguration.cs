/*
 * Holds the immobilization command settings in two groups, low sample consumption and ligand. Each
 * group has its own inject configuration and ranges; low consumption has volume, flow rate and
 * dissociation time, while ligand has volume and flow rate. A shared mix configuration is also
 * held. Mix is backed by a readonly field with a getter only, and the other properties have
 * private setters assigned in the constructor.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
	public class ImmobilizationCommandConfiguration : IImmobilizationCommandConfiguration
	{
		/// <summary>
		/// This is assigned only in the constructor, and the Mix property below returns it
		/// unchanged.
		/// </summary>
		private readonly IMixCommandConfiguration _mix;

		public IInjectConfiguration LowSampleConsumption { get; private set; }
		public IInjectConfiguration LigandInjectConfiguration { get; private set; }

		public IMixCommandConfiguration Mix { get { return _mix; }  }

		/// <summary>
		/// The ranges arrive as the low-consumption volume, flow rate and dissociation time,
		/// followed by the ligand volume and flow rate. The properties are declared below in the
		/// reverse order, so go by this parameter list.
		/// </summary>
		public ImmobilizationCommandConfiguration(IInjectConfiguration lowSampleConsumption, IInjectConfiguration ligandInjection, IMixCommandConfiguration mix,
		                                          ParameterRange volumeRangeLowConsumption, ParameterRange flowRateRangeLowConsumption,
				ParameterRange dissociationTimeRangeLowConsumption, ParameterRange volumeRangeLigand, ParameterRange flowRateRangeLigand)
		{
			LowSampleConsumption = lowSampleConsumption;
			LigandInjectConfiguration = ligandInjection;
			_mix = mix;
			VolumeRangeLowConsumption = volumeRangeLowConsumption;
			FlowRateRangeLowConsumption = flowRateRangeLowConsumption;
			DissociationTimeRangeLowConsumption = dissociationTimeRangeLowConsumption;
			VolumeRangeLigand = volumeRangeLigand;
			FlowRateRangeLigand = flowRateRangeLigand;
		}

		public ParameterRange FlowRateRangeLigand { get; private set; }
		public ParameterRange VolumeRangeLigand { get; private set; }
		public ParameterRange DissociationTimeRangeLowConsumption { get; private set; }
		public ParameterRange FlowRateRangeLowConsumption { get; private set; }
		public ParameterRange VolumeRangeLowConsumption { get; private set; }
	}
}
