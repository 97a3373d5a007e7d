/*
 * Describes one position-table column. A standard column has only a name and no suffix. A custom
 * column gets "#" for numeric values and "$" for every other value type.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable
{
    public class DefinePositionsTableHeader
    {
        public DefinePositionsTableHeader(string name)
        {
            Name = name;
            Sufix = null;
            PositionVariableType = DefinePositionVariableType.Standard;
        }

        public DefinePositionsTableHeader(string name, VariableValueType sufix)
        {
            Name = name;
            Sufix = sufix == VariableValueType.Numeric ? "#" : "$";
            PositionVariableType = DefinePositionVariableType.Custom;
        }

        public string Name { get; }
        public string Sufix { get; }
        public DefinePositionVariableType PositionVariableType { get; }
    }
}
