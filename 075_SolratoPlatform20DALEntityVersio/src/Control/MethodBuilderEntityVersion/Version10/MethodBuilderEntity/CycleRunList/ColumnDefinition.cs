/*
 * Identifies a cycle run list column by a command name and a variable name.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.CycleRunList
{
    public class ColumnDefinition
    {
        public string CommandName { get; set; }

        public string VariableName { get; set; }
        
    }
}
