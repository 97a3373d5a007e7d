/*
 * Marks a variable's value as Text (0) or Numeric (1).
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands
{
    public enum VariableValueType
    {
        Text, Numeric
    }
}
