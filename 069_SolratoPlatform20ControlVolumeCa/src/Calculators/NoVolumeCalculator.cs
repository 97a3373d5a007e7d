/*
 * Reports zero for every volume, for any command type it is used with.
 */
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.VolumeCalculations.Calculators
{
  public sealed class NoVolumeCalculator<TCommand> : ICommandVolumeCalculator<TCommand> where TCommand : BaseCommand
  {
    /// <summary>
    /// There is one shared instance per command type, and the private constructor keeps callers on
    /// it.
    /// </summary>
    public static NoVolumeCalculator<TCommand> Instance { get; } = new NoVolumeCalculator<TCommand>();

    private NoVolumeCalculator() { }

    /// <inheritdoc />
    public double InjectExtraVolume(CommandVolumeCalculationParameters<TCommand> args) => 0;

    /// <inheritdoc />
    public double S1Volume(CommandVolumeCalculationParameters<TCommand> args) => 0;

    /// <inheritdoc />
    public double UsedVolume(CommandVolumeCalculationParameters<TCommand> args) => 0;
  }
}
