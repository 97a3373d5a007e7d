/*
 * Volume calculations for one command type, each taking CommandVolumeCalculationParameters for
 * TCommand and returning a double. The delegate builds a CommandConfigurationEvaluator from a
 * command and its position row.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
    public delegate CommandConfigurationEvaluator EvaluatorFactoryMethod<TCommand>(TCommand command, Models.ICommandPositionRow row);

    public interface ICommandConfiguration<TCommand>
    {
        double UsedVolume(CommandVolumeCalculationParameters<TCommand> args);
        double InjectExtraVolume(CommandVolumeCalculationParameters<TCommand> args);
        double S1Volume(CommandVolumeCalculationParameters<TCommand> args);
    }
}
