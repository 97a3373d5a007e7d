/*
 * Separates standard from custom variables when define-positions table values are generated.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable
{
	public enum DefinePositionVariableType
	{
		Standard = 0,
		Custom = 1
	}
}
