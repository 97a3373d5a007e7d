/*
 * Holds the inject-and-elute command settings: an inject configuration plus ranges for the
 * injection volume, flow rate, repetitions, deposition solution volume and incubation time. All
 * are get-only and are set once in the constructor.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
	public class InjectAndEluteCommandConfiguration : IInjectAndEluteCommandConfiguration
    {
		public IInjectConfiguration InjectAndEluteInjectionConfiguration { get; }
		public ParameterRange InjectionVolume { get; }
		public ParameterRange InjectionFlowRate { get; }
		public ParameterRange Repetitions { get; }
		public ParameterRange DepositionSolutionVolume  { get; }
		public ParameterRange IncubationTime  { get; }

		/// <summary>
		/// Five ranges share one type, so their order matters.
		/// InjectConfiguration.ForInjectAndElute is one way to build the first argument.
		/// </summary>
		public InjectAndEluteCommandConfiguration(IInjectConfiguration injectConfiguration, 
            ParameterRange injectionVolume, ParameterRange injectionFlowRate,
            ParameterRange repetitions, ParameterRange depositionSolutionVolume,
			ParameterRange incubationTime)
		{
			InjectAndEluteInjectionConfiguration = injectConfiguration;
			InjectionVolume = injectionVolume;
			InjectionFlowRate = injectionFlowRate;
			Repetitions = repetitions;
			DepositionSolutionVolume = depositionSolutionVolume;
			IncubationTime = incubationTime;
		}
	}
}
