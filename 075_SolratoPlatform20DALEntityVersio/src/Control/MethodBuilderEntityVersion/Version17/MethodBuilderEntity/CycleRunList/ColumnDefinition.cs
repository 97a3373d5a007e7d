/*
 * Pairs a command name with a variable name to identify one cycle run list column.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.CycleRunList
{
	public class ColumnDefinition
	{
        public string CommandName { get; set; }
        public string VariableName { get; set; }
	}
}
