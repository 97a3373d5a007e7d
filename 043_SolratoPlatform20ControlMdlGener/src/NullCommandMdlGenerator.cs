/*
 * A do-nothing generator for command type T: the two generate methods write nothing, and the
 * getters return empty results, namely a parameter list built from the command alone, a values
 * object holding an empty string and an empty header list. Instance is the single shared object
 * for each T, since the constructor is private. Each getter call builds a new object, so callers
 * can change a result without affecting other callers.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.MdlGeneration.Commands;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;


namespace Solrato.Platform20.Control.MdlGeneration
{
    public sealed class NullCommandMdlGenerator<T> : ICommandMdlGenerator<T> where T : BaseCommand
    {
        public static NullCommandMdlGenerator<T> Instance { get; } = new NullCommandMdlGenerator<T>();

        private NullCommandMdlGenerator() { }

        public void GenerateAprog(AprogGenerationParameters<T> args) {}

        public void GenerateDefinePositionsTable(PositionTableGenerationParameters<T> args, MethodMdlDefinePositionHandler positionsBuilder) {}

        public MdlParameterList GetParameterList(T command)
        {
            return new MdlParameterList(command);
        }

        public MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<T> args)
        {
            return new MdlParametersValues("");
        }

        public List<DefinePositionsTableHeader> GetPositionTableHeaders(T command)
        {
            return new List<DefinePositionsTableHeader>();
        }
    }
}
