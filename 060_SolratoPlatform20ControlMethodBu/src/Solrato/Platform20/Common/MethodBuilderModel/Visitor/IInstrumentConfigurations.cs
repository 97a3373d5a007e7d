/*
 * Looks up the method builder instrument configuration for a given instrument type.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
    public interface IInstrumentConfigurations
    {
        Control.MethodBuilderModel.MethodBuilderInstrumentConfiguration GetConfiguration(InstrumentType instrumentType);
    }
}
