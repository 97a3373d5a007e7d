/*
 * Keeps one method builder instrument configuration per instrument type. Add throws if the type is
 * already present, while Set inserts or replaces. GetConfiguration throws KeyNotFoundException for
 * a type never added or set, so a type must be registered before it is read.
 */
using System.Collections.Generic;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
    public class InstrumentConfigurations : IInstrumentConfigurations
    {
        private Dictionary<InstrumentType, MethodBuilderInstrumentConfiguration> _configurations
               = new Dictionary<InstrumentType, MethodBuilderInstrumentConfiguration>();

        public void Add(InstrumentType type, MethodBuilderInstrumentConfiguration configuration)
        {
            _configurations.Add(type, configuration);
        }

        public void Set(InstrumentType type, MethodBuilderInstrumentConfiguration configuration)
        {
            _configurations[type] = configuration;
        }

        public MethodBuilderInstrumentConfiguration GetConfiguration(InstrumentType instrumentType)
        {
            return _configurations[instrumentType];
        }
    }
}
