/*
 * Turns a system configuration's command definition text into an instrument command configuration,
 * and falls back to a null configuration when reading fails.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.RecoverableErrors;
using Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration;
using Solrato.Platform20.Control.Interfaces.MultiSystem;

namespace Solrato.Platform20.Control.MethodBuilderModel.Interfaces
{
    public static class InstrumentCommandConfigurationHelper
    {
        public static IInstrumentCommandConfiguration ReadConfiguration(FullSystemConfiguration configuration, ErrorBuilder errors)
        {
            try
            {
                return InstrumentCommandConfigurationReader.FromText(configuration.CommandDefinitions).Read();
            }
            catch
            {
                // Any exception is caught and recorded as an error naming the instrument key, so
                // callers always receive a configuration and can detect failure through the error
                // builder.
                errors.AddError($"Failed to read instrument command configuration for {configuration.InstrumentKey}", Severity.Error);
                return InstrumentCommandConfigurationReader.ReadNullConfiguration();
            }
        }
    }
}
