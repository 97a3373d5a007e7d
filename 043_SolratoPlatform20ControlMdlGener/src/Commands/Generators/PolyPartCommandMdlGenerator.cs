/*
 * Declares the placeholder parameters for one part of a poly injection, and it writes no aprog
 * rows. A part whose numeric position is at or past the injection's part count declares nothing
 * beyond the base list. Part A also carries the flow, dissociation time and predip placeholders
 * that the poly row writes once for the whole injection.
 */
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
    public class PolyPartCommandMdlGenerator : BasicMdlGenerator<PolyPartCommand>
    {
        public PolyPartCommandMdlGenerator(ICommandVolumeCalculator<PolyPartCommand> configuration)
            : base(configuration)
        {
        }

        public override MdlParameterList GetParameterList(PolyPartCommand command)
        {
            var result = new MdlParameterList(command);
            // For example, with NumberOfInjectionParts 3, any part whose enum value is 3 or more
            // returns the bare list.
            if (command.NumberOfInjectionParts <= (int)command.InjectionPart)
            {
                return result;
            }
            // Contact time is declared only when it is variable, but volume and sample position
            // are always declared for an active part.
            if (command.IsContactTimeVariable)
            {
                result.Add("%contactTime$id%");
            }
            result.Add("%vol$id%");
            result.Add("%samplepos$id%");
            // Only part A declares flow, dissociation time and predip position, because the poly
            // injection row holds one copy of each.
            if ((command.InjectionPart == InjectionPart.A))
            {
                if (command.IsFlowRateVariable)
                {
                    result.Add("%flow$id%");
                }
                if (command.IsDissociationTimeVariable)
                {
                    result.Add("%disstime$id%");
                }
                result.Add("%predippos$id%");
            }
            return result;
        }

        public override void GenerateAprog(AprogGenerationParameters<PolyPartCommand> args)
        {
            // this command type does not generate any aprog
        }
    }
}
