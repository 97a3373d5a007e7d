/*
 * Tells whether a method builder configuration exists for an instrument type, and retrieves it by
 * that type.
 */
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
    public interface IMethodBuilderConfigurations
    {
        bool HasConfigurationForInstrument(InstrumentType instrumentType);

        MethodBuilderConfiguration GetConfiguration(InstrumentType instrumentType);
    }
}
