/*
 * Writes the aprog for an immobilization wash: a blank row, a comment row, and a WashPos row that
 * names the sample-position placeholder. The base generator receives a null configuration. The
 * %samplepos$id% parameter is always declared, and this command adds no position table or headers.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.Generators
{
    public class WashImmobilizationCommandMdlGenerator : BasicMdlGenerator<WashImmobilizationCommand>
    {
        public WashImmobilizationCommandMdlGenerator() : base(null)
        {
        }

        public override void GenerateAprog(AprogGenerationParameters<WashImmobilizationCommand> args)
        {
            var aprog = args.AprogBuilder;
            var command = args.Command;

            // Only "$id" is replaced inside the placeholder. For example, id c1 turns
            // "%samplepos$id%" into "%sampleposc1%".
            aprog.Row("").
                  Row($"!Wash command: {command.Id}").
                  Row($"WashPos {"%samplepos$id%".Replace("$id", command.Id)}");
        }

        public override void GenerateDefinePositionsTable(PositionTableGenerationParameters<WashImmobilizationCommand> args, MethodMdlDefinePositionHandler positionsBuilder)
        {
        }

        /// <summary>
        /// The parameter is always declared here because GenerateAprog always writes WashPos with
        /// it.
        /// </summary>
        public override MdlParameterList GetParameterList(WashImmobilizationCommand command)
        {
            var parameters = new MdlParameterList(command);

            parameters.Add("%samplepos$id%");

            return parameters;
        }

        public override List<DefinePositionsTableHeader> GetPositionTableHeaders(WashImmobilizationCommand command)
        {
            return new List<DefinePositionsTableHeader>();
        }
    }
}
