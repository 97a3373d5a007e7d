/*
 * Groups an instrument configuration, a full system configuration and view-model factories into
 * one immutable object. The constructor throws ArgumentNullException for any null argument, so
 * each of the three get-only properties is non-null once construction succeeds.
 */
using System;
using Solrato.Platform20.Control.Interfaces.MultiSystem;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    public sealed class MethodBuilderConfiguration
    {
        public MethodBuilderConfiguration(MethodBuilderInstrumentConfiguration methodBuilderInstrumentConfiguration, FullSystemConfiguration systemConfiguration, IViewModelFactories viewModelFactories)
        {
            MethodBuilderInstrumentConfiguration = methodBuilderInstrumentConfiguration ??
                                                   throw new ArgumentNullException(nameof(methodBuilderInstrumentConfiguration));
            SystemConfiguration = systemConfiguration ?? throw new ArgumentNullException(nameof(systemConfiguration));
            ViewModelFactories = viewModelFactories ?? throw new ArgumentNullException(nameof(viewModelFactories));
        }

        public MethodBuilderInstrumentConfiguration MethodBuilderInstrumentConfiguration { get; }

        public FullSystemConfiguration SystemConfiguration { get; }

        public IViewModelFactories ViewModelFactories { get; }
    }
}
