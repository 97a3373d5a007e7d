/*
 * Bundles what the system needs for one command type: its type value, a parameter definer, and a
 * volume calculator and MDL generator typed to a specific BaseCommand subtype. The constructor
 * wraps the typed calculator and generator in adapters, so callers can use them through
 * BaseCommand-typed interfaces without knowing T.
 */
using System;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MdlGeneration;
using Solrato.Platform20.Control.MdlGeneration.Commands;
using Solrato.Platform20.Control.VolumeCalculations.Calculators;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    public sealed class CommandDefinition<T> : ICommandDefinition where T : BaseCommand
    {
        public CommandDefinition(CommandType commandType, ICommandParameterDefiner parameters, ICommandVolumeCalculator<T> volumeCalcuator, ICommandMdlGenerator<T> mdlGenerator)
    {
      CommandType = commandType;
      Parameters = parameters ?? throw new ArgumentNullException(nameof (parameters));
      // The null check runs inside the adapter construction, so a null argument throws before any
      // adapter is created.
      VolumeCalculator = new VolumeCalculatorAdapter<T>(volumeCalcuator ?? throw new ArgumentNullException(nameof(volumeCalcuator)));
      MdlGenerator = new MdlGeneratorAdapter<T>(mdlGenerator ?? throw new ArgumentNullException(nameof(mdlGenerator)));
    }

    public CommandType CommandType { get; }

    public ICommandParameterDefiner Parameters { get; }

    public ICommandVolumeCalculator<BaseCommand> VolumeCalculator { get; }

    public ICommandMdlGenerator<BaseCommand> MdlGenerator { get; }
  }
}
