/*
 * Bundles the per-inject context of a parameter (key, method-wide data, commands, cycle and inject
 * row) with one channel's cycle data. The first constructor builds the InjectParameterData from
 * its parts. Every property except Channel forwards to that inner object, so a channel record
 * shares its inject data and adds only the channel.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    public sealed class ChannelParameterData
    {
        public ChannelParameterData(
            ParameterKey key,
            MethodWideData methodData,
            BaseCommand parentCommand,
            BaseCommand fullCommand,
            CycleDataRow cycle,
            CommandCycleData command,
            ICommandPositionRow inject,
            ICommandChannelCycleData channel)
        : this(new InjectParameterData(key, methodData, parentCommand, fullCommand, cycle, command, inject), channel)
        {}

        public ChannelParameterData(
            InjectParameterData injectData,
            ICommandChannelCycleData channel)
        {
            InjectData = injectData;
            Channel = channel;
        }

        /// <summary>
        /// Shared instance built from InjectParameterData.Empty, with a null Channel.
        /// </summary>
        public static ChannelParameterData Empty { get; } = new ChannelParameterData(InjectParameterData.Empty, null);

        public CycleDataRow Cycle => InjectData.Cycle;

        public CommandCycleData Command => InjectData.Command;

        public MethodWideData Method => InjectData.Method;

        public BaseCommand FullCommand => InjectData.FullCommand;

        public BaseCommand FullParentCommand => InjectData.ParentCommand;

        public ICommandPositionRow Inject => InjectData.Inject;

        public ParameterKey Key => InjectData.Key;

        public ICommandChannelCycleData Channel { get; }

        /// <summary>
        /// Direct cast: throws InvalidCastException if the command is not a TCommand, and returns
        /// null if FullCommand is null.
        /// </summary>
        public TCommand CommandAs<TCommand>()
            where TCommand : BaseCommand
        {
            return (TCommand)FullCommand;
        }

        /// <summary>
        /// Applies the same cast rule as CommandAs to FullParentCommand.
        /// </summary>
        public TCommand ParentCommandAs<TCommand>()
            where TCommand : BaseCommand
        {
            return (TCommand)FullParentCommand;
        }

        public InjectParameterData InjectData { get; }
    }
}
