/*
 * Wraps a caller-supplied dictionary of method builder configurations, keyed by instrument type,
 * for lookup. The dictionary is kept rather than copied, so later changes by the caller show here.
 * GetConfiguration throws KeyNotFoundException for a missing type, so check
 * HasConfigurationForInstrument first.
 */
using Solrato.Platform20.Control.MethodBuilderModel;
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
    public sealed class MethodBuilderConfigurations : IMethodBuilderConfigurations
    {
        private readonly Dictionary<InstrumentType, MethodBuilderConfiguration> _configurations;

        public MethodBuilderConfigurations(Dictionary<InstrumentType, MethodBuilderConfiguration> configurations)
        {
            _configurations = configurations ?? throw new ArgumentNullException(nameof(configurations));
        }

        public bool HasConfigurationForInstrument(InstrumentType instrumentType)
        {
            return _configurations.ContainsKey(instrumentType);
        }

        public MethodBuilderConfiguration GetConfiguration(InstrumentType instrumentType)
        {
            return _configurations[instrumentType];
        }
    }
}
