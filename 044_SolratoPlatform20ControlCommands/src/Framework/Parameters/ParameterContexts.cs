/*
 * Builds parameter keys at three levels of scope and resolves them through a shared repository.
 * CommandParameterContext fixes the assay step and command, CycleContext adds a cycle, and
 * ChannelContext adds an inject row and a channel. Each level fills the levels it does not know
 * with -1 or NoInjectRow. Every derived context receives the same repository, so all lookups reach
 * one source. The extension methods let callers work with a plain parameter id: the context
 * creates the key, the repository resolves it, and GetParameter throws when nothing is found.
 */
using System;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    public static class ParameterRepositoryExtensions
    {
        /// <summary>
        /// Throws MissingParameterException for the key when the repository has no parameter,
        /// instead of returning false.
        /// </summary>
        public static IParameter<T> GetParameter<T>(this IParameterRepository repository, ParameterKey<T> key)
        {
            if (repository.TryGetParameter(key, out var parameter))
            {
                return parameter;
            }

            throw new MissingParameterException(key);
        }

        /// <summary>
        /// The key's scope comes from the context, so the same id yields different keys in a
        /// command, cycle or channel context.
        /// </summary>
        public static IParameter<T> GetParameter<T>(this IParameterContext repository, string parameterId)
        {
            return repository.GetParameter(repository.CreateKey<T>(parameterId));
        }

        public static bool TryGetParameter<T>(this IParameterContext repository, string parameterId, out IParameter<T> parameter)
        {
            var parameterKey = repository.CreateKey<T>(parameterId);
            return repository.TryGetParameter(parameterKey, out parameter);
        }

        /// <summary>
        /// Does the same lookup as GetParameter and throws the same exception, but returns the
        /// result through the read-only interface.
        /// </summary>
        public static IReadOnlyParameter<T> GetReadOnlyParameter<T>(
            this IParameterContext context, string parameterId)
        {
            return context.GetParameter<T>(parameterId);
        }
    }

    public sealed class ChannelParameterContext : IParameterContext, IParameterRepository, IParameterKeyContext
    {
        public ChannelParameterContext(
            IParameterRepository parameterRepository,
            CommandIdentifier commandIdentifier,
            int cycle,
            InjectRowIdentifier injectRow,
            int channel)
        {
            ParameterRepository = parameterRepository ?? throw new ArgumentNullException(nameof(parameterRepository));
            CommandIdentifier = commandIdentifier;
            Cycle = cycle;
            InjectRow = injectRow;
            Channel = channel;
        }

        private IParameterRepository ParameterRepository { get; }

        private CommandIdentifier CommandIdentifier { get; }

        private int Cycle { get; }

        private InjectRowIdentifier InjectRow { get; }

        private int Channel { get; }

        /// <summary>
        /// Fills every level of the key; the identifier's ChildCommand is not part of it.
        /// </summary>
        public ParameterKey<T> CreateKey<T>(string parameterId)
        {
            return new ParameterKey<T>(
                CommandIdentifier.AssayStep,
                CommandIdentifier.Command,
                Cycle,
                InjectRow,
                Channel,
                parameterId);
        }

        /// <summary>
        /// Passes any key straight to the repository, including keys this context did not create.
        /// </summary>
        public bool TryGetParameter<T>(ParameterKey<T> key, out IParameter<T> parameter)
        {
            return ParameterRepository.TryGetParameter(key, out parameter);
        }
    }

    public sealed class CycleParameterContext : IParameterContext, IParameterRepository, IParameterKeyContext
    {
        public CycleParameterContext(
            IParameterRepository parameterRepository,
            CommandIdentifier commandIdentifier,
            int cycle,
            InjectRowIdentifier injectRow)
        {
            ParameterRepository = parameterRepository ?? throw new ArgumentNullException(nameof(parameterRepository));
            CommandIdentifier = commandIdentifier;
            Cycle = cycle;
            InjectRow = injectRow;
        }

        private IParameterRepository ParameterRepository { get; }

        private CommandIdentifier CommandIdentifier { get; }

        private int Cycle { get; }

        private InjectRowIdentifier InjectRow { get; }

        /// <summary>
        /// Channel is -1 for a cycle-level key.
        /// </summary>
        public ParameterKey<T> CreateKey<T>(string parameterId)
        {
            return new ParameterKey<T>(
                CommandIdentifier.AssayStep,
                CommandIdentifier.Command,
                Cycle,
                InjectRow,
                -1,
                parameterId);
        }

        public bool TryGetParameter<T>(ParameterKey<T> key, out IParameter<T> parameter)
        {
            return ParameterRepository.TryGetParameter(key, out parameter);
        }

        /// <summary>
        /// Keeps this context's inject row; the overload below replaces it.
        /// </summary>
        public ChannelParameterContext ChannelContext(int channel)
        {
            return new ChannelParameterContext(ParameterRepository, CommandIdentifier, Cycle, InjectRow, channel);
        }

        public ChannelParameterContext ChannelContext(InjectRowIdentifier injectRow, int channel)
        {
            return new ChannelParameterContext(ParameterRepository, CommandIdentifier, Cycle, injectRow, channel);
        }
    }

    public sealed class CommandParameterContext : IParameterContext, IParameterRepository, IParameterKeyContext
    {
        public CommandParameterContext(
            IParameterRepository parameterRepository,
            CommandIdentifier commandIdentifier)
        {
            ParameterRepository = parameterRepository ?? throw new ArgumentNullException(nameof(parameterRepository));
            CommandIdentifier = commandIdentifier;
        }

        private IParameterRepository ParameterRepository { get; }

        public CommandIdentifier CommandIdentifier { get; }

        /// <summary>
        /// Cycle and channel are -1 and the inject row is NoInjectRow, which gives a command-level
        /// key; CommandIdentifier.ChildCommand is never used.
        /// </summary>
        public ParameterKey<T> CreateKey<T>(string parameterId)
        {
            return new ParameterKey<T>(
                CommandIdentifier.AssayStep,
                CommandIdentifier.Command,
                -1,
                InjectRowIdentifier.NoInjectRow,
                -1,
                parameterId);
        }

        public bool TryGetParameter<T>(ParameterKey<T> key, out IParameter<T> parameter)
        {
            return ParameterRepository.TryGetParameter(key, out parameter);
        }

        /// <summary>
        /// Puts the child's Guid in the Command slot, with Guid.Empty as ChildCommand, so keys from
        /// the child context address the child command directly within the same assay step.
        /// </summary>
        public CommandParameterContext ChildContext(Guid childCommand)
        {
            return new CommandParameterContext(
                ParameterRepository,
                new CommandIdentifier(CommandIdentifier.AssayStep, childCommand, Guid.Empty));
        }

        /// <summary>
        /// Starts with NoInjectRow; calling ChannelContext(injectRow, channel) on the result sets a
        /// row.
        /// </summary>
        public CycleParameterContext CycleContext(int cycle)
        {
            return new CycleParameterContext(ParameterRepository, CommandIdentifier, cycle, InjectRowIdentifier.NoInjectRow);
        }
    }
}
