/*
 * Variable value kinds: Text is 0 and is the default, and Numeric is 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands
{
    public enum VariableValueType
    {
        Text, Numeric
    }
}
