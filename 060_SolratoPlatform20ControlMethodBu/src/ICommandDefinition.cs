using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MdlGeneration.Commands;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
  /// <summary>
  /// Interface to get all MethodBaseModel components for a command
  /// </summary>
  public interface ICommandDefinition
  {
    /// <summary>
    /// Returns the command type for this definition
    /// </summary>
    CommandType CommandType { get; }

    /// <summary>
    /// Returns all parameter metadata
    /// </summary>
    ICommandParameterDefiner Parameters { get; }

    /// <summary>
    /// Interface to calculate the required volume of the command
    /// </summary>
    ICommandVolumeCalculator<BaseCommand> VolumeCalculator { get; }

    /// <summary>
    /// Interface to get relevant method modifications of the command
    /// </summary>
    ICommandMdlGenerator<BaseCommand> MdlGenerator { get; }
  }
}
