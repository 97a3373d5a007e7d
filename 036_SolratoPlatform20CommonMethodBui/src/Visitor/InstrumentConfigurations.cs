/*
 * Maps each instrument type to its configuration in a dictionary. Adding the same type twice
 * throws an ArgumentException, and GetConfiguration throws KeyNotFoundException for an
 * unregistered type, so callers should check HasConfigurationForInstrument first when a type may
 * be missing.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
    public class InstrumentConfigurations : IInstrumentConfigurations
    {
        private readonly Dictionary<InstrumentType, InstrumentConfiguration> _configurations = new Dictionary<InstrumentType, InstrumentConfiguration>();

        public void Add(InstrumentType type, InstrumentConfiguration configuration)
        {
            _configurations.Add(type, configuration);
        }

        public InstrumentConfiguration GetConfiguration(InstrumentType instrumentType)
        {
            return _configurations[instrumentType];
        }

        public bool HasConfigurationForInstrument(InstrumentType instrumentType)
        {
            return _configurations.ContainsKey(instrumentType);
        }
    }
}
