/*
 * Tries to derive a method builder configuration from a full system configuration, returning it
 * together with any recoverable errors.
 */
namespace Solrato.Platform20.Control.MethodBuilderModel.Interfaces
{
  using Solrato.Platform20.Common.RecoverableErrors;
  using Solrato.Platform20.Control.Interfaces.MultiSystem;

  public interface IMethodBuilderInstrumentDefinition
  {
    ErrorsAndResult<MethodBuilderConfiguration> TryCreateConfiguration(FullSystemConfiguration configuration);
  }
}
