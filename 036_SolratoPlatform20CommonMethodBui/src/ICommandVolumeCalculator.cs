using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;

namespace Solrato.Platform20.Common.MethodBuilderModel
{
    /// <summary>
    /// Do volume caclulation for a specific commando type.
    /// </summary>
    /// <typeparam name="TCommand">Type of handled command.</typeparam>
    public interface ICommandVolumeCalculator<TCommand> where TCommand : BaseCommand
    {
        /// <summary>
        /// Calculate a used volume of the specific command.
        /// </summary>
        /// <param name="args">command arguments</param>
        /// <returns>value</returns>
        double UsedVolume(CommandVolumeCalculationParameters<TCommand> args);

        /// <summary>
        /// Calculate a extra volume ot the specific comand.
        /// </summary>
        /// <param name="args">command arguments.</param>
        /// <returns>velue</returns>
        double InjectExtraVolume(CommandVolumeCalculationParameters<TCommand> args);
        /// <summary>
        /// Calculate the value of the s1 volume of the command.
        /// </summary>
        /// <param name="args">command arguments.</param>
        /// <returns>value</returns>
        double S1Volume(CommandVolumeCalculationParameters<TCommand> args);
    }
}
