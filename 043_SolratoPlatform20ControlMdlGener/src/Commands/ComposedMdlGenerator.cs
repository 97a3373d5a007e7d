/*
 * Sends every generator call to a per-type generator held in a dictionary, keyed by the command's
 * exact runtime type. Lookups use GetType(), so a subclass without its own entry does not fall
 * back to its base class's generator. Any type that was never registered ends in
 * KeyNotFoundException.
 */
namespace Solrato.Platform20.Control.MdlGeneration.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;
    using Platform20.Common.MethodBuilderModel.Models;
    using Platform20.Common.MethodBuilderModel.Models.Commands;

    public sealed class ComposedMdlGenerator : ICommandMdlGenerator<BaseCommand>
    {
        public ComposedMdlGenerator()
            : this(new Dictionary<Type, ICommandMdlGenerator<BaseCommand>>())
        {
        }

        public ComposedMdlGenerator(IReadOnlyDictionary<Type, ICommandMdlGenerator<BaseCommand>> generators)
        {
            // The supplied entries are copied into a new dictionary, so later Add calls leave the
            // caller's dictionary untouched. A null argument throws ArgumentNullException.
            this.Generators = generators?.ToDictionary(a => a.Key, a => a.Value) ?? throw new ArgumentNullException(nameof(generators));
        }

        private Dictionary<Type, ICommandMdlGenerator<BaseCommand>> Generators { get; }

        /// <summary>
        /// The generator is stored under typeof(T), wrapped in MdlGeneratorAdapter&lt;T&gt; so it
        /// fits the BaseCommand-typed dictionary. Registering the same T twice throws
        /// ArgumentException from Dictionary.Add.
        /// </summary>
        public void Add<T>(ICommandMdlGenerator<T> generator)
            where T : BaseCommand
        {
            this.Generators.Add(typeof(T), new MdlGeneratorAdapter<T>(generator));
        }

        public void GenerateAprog(AprogGenerationParameters<BaseCommand> args)
        {
            this.Generators[args.Command.GetType()].GenerateAprog(args);
        }

        public MdlParameterList GetParameterList(BaseCommand command)
        {
            return this.Generators[command.GetType()].GetParameterList(command);
        }

        public MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<BaseCommand> args)
        {
            return this.Generators[args.Command.GetType()].GetParameterValues(args);
        }

        public List<DefinePositionsTableHeader> GetPositionTableHeaders(BaseCommand command)
        {
            return this.Generators[command.GetType()].GetPositionTableHeaders(command);
        }

        public void GenerateDefinePositionsTable(PositionTableGenerationParameters<BaseCommand> args, MethodMdlDefinePositionHandler positionsBuilder)
        {
            this.Generators[args.Command.GetType()].GenerateDefinePositionsTable(args, positionsBuilder);
        }
    }
}
