/*
 * Shared base for command generators. Subclasses supply only GenerateAprog and may override the
 * parameter list or the table headers. GetParameterValues and GenerateDefinePositionsTable call
 * those virtual methods, so a subclass override also changes which parameters are evaluated and
 * which columns the position table gets. The position table always keeps only Inject rows.
 */
using System.Collections.Generic;

using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.Generators
{
    public abstract class BasicMdlGenerator<TCommand> : ICommandMdlGenerator<TCommand> where TCommand : BaseCommand
    {
        public BasicMdlGenerator(ICommandConfiguration<TCommand> configuration)
        {
            AprogParameterValueGenerators = new DefaultParameterValueGenerators<TCommand>(configuration);

            // Only Inject rows are written; subclasses get no flanking table from this base.
            PositionTableGenerator = new CommandPositionTableGenerator<TCommand>(new DefaultDefinePositionsTableGenerator<TCommand>(), r => r.PositionRowType == Positioning.PositionRowType.Inject);
        }

        private ParameterValueGenerators<TCommand> AprogParameterValueGenerators { get; }
        private CommandPositionTableGenerator<TCommand> PositionTableGenerator { get; }

        // Aprog generation:
        public abstract void GenerateAprog(AprogGenerationParameters<TCommand> args);

        public virtual void GenerateDefinePositionsTable(PositionTableGenerationParameters<TCommand> args, MethodMdlDefinePositionHandler positionsBuilder)
        {
            // Headers are taken per call from the virtual method, so an override that returns an
            // empty list yields a table with no columns.
            PositionTableGenerator.Generate(args, positionsBuilder, GetPositionTableHeaders(args.Command));
        }

        public virtual MdlParameterList GetParameterList(TCommand command)
        {
            return CommandMdlGenerator.GetGenericParameterList(command);
        }

        public virtual MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<TCommand> args)
        {
            // Values are produced for whatever list GetParameterList returns, including any
            // override.
            return AprogParameterValueGenerators.GetValuesForParameterList(args, GetParameterList(args.Command));
        }
        public virtual List<DefinePositionsTableHeader> GetPositionTableHeaders(TCommand command)
        {
            return CommandMdlGenerator.GenericPositionTableHeaderList(command);
        }
    }
}
