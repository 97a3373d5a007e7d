/*
 * Writes a wash step for an immobilization command: a blank row, a comment row with the id, and a
 * WashPos row. In that row the "$id" in the parameter name is replaced by the command id, so id
 * "W1" gives "WashPos %sampleposW1%". The base gets a null configuration. The command adds no
 * position-table rows or headers, and always declares %samplepos$id% as a parameter, still in its
 * unreplaced form.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
    public class WashImmobilizationCommandMdlGenerator : BasicMdlGenerator<WashImmobilizationCommand>
    {
        public WashImmobilizationCommandMdlGenerator() : base(null)
        {
        }

        public override void GenerateAprog(AprogGenerationParameters<WashImmobilizationCommand> args)
        {
            var builder = args.AprogBuilder;
            var command = args.Command;
            builder.Row("")
                .Row("!Wash command: " + command.Id)
                .Row("WashPos " + "%samplepos$id%".Replace("$id", command.Id));
        }

        public override void GenerateDefinePositionsTable(PositionTableGenerationParameters<WashImmobilizationCommand> args, MethodMdlDefinePositionHandler positionsBuilder)
        {
        }

        public override MdlParameterList GetParameterList(WashImmobilizationCommand command)
        {
            MdlParameterList parameters = new MdlParameterList(command);
            parameters.Add("%samplepos$id%");

            return parameters;
        }

        public override List<DefinePositionsTableHeader> GetPositionTableHeaders(WashImmobilizationCommand command)
        {
            return new List<DefinePositionsTableHeader>();
        }
    }
}
