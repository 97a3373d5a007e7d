using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
	/// <summary>
	/// Base class for all command's specialized generators.
	/// Performs all the generations of the aprog lines generated.
	/// </summary>
	/// <typeparam name="TCommand">Any class which inherits from the BaseCommand</typeparam>
	public abstract class BasicMdlGenerator<TCommand> : ICommandMdlGenerator<TCommand>
		where TCommand : BaseCommand
    {
	    /// <summary>
	    /// Both helpers are created once per generator and shared by every command it handles.
	    /// </summary>
	    private ParameterValueGenerators<TCommand> AprogParameterValueGenerators { get; }

		private CommandPositionTableGenerator<TCommand> PositionTableGenerator { get; }

		/// <summary>
		/// Builds a new generator for a given command type .
		/// </summary>
		/// <param name="configuration">The volume provider for a given command</param>
		protected BasicMdlGenerator(ICommandVolumeCalculator<TCommand> configuration)
		{
			AprogParameterValueGenerators = new DefaultParameterValueGenerators<TCommand>(configuration);
			// Only Injection rows are passed to the position table; other row types are filtered out.
			PositionTableGenerator = new CommandPositionTableGenerator<TCommand>(new DefaultDefinePositionsTableGenerator<TCommand>(),
				r => r.PositionRowType == PositionRowType.Injection);
		}

		/// <summary> generates the APROG for this command </summary>
		/// <param name="args">Holder for the ParameterGenerator parameters</param>
		public abstract void GenerateAprog(AprogGenerationParameters<TCommand> args);

		/// <inheritdoc />
		public virtual void GenerateDefinePositionsTable(PositionTableGenerationParameters<TCommand> args, MethodMdlDefinePositionHandler positionsBuilder)
		{
			// Subclasses change the table by overriding GetPositionTableHeaders; an empty header
			// list is how carry-over and dual commands opt out.
			PositionTableGenerator.Generate(args, positionsBuilder, GetPositionTableHeaders(args.Command));
		}

		/// <inheritdoc />
		public virtual MdlParameterList GetParameterList(TCommand command)
		{
			return CommandMdlGenerator.GetGenericParameterList(command);
		}

		/// <inheritdoc />
		public virtual MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<TCommand> args)
		{
			// Values are produced for whatever list GetParameterList returns, so an override there
			// changes which values are produced here as well.
			return AprogParameterValueGenerators.GetValuesForParameterList(args, GetParameterList(args.Command));
		}

		/// <inheritdoc />
		public virtual List<DefinePositionsTableHeader> GetPositionTableHeaders(TCommand command)
		{
			return CommandMdlGenerator.GenericPositionTableHeaderList(command);
		}
	}
}
