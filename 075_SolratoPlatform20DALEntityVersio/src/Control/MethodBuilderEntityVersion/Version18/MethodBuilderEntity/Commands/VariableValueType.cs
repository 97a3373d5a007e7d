/*
 * Two value kinds: Text is 0 and Numeric is 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands
{
    public enum VariableValueType
    {
        Text,
        Numeric,
    }
}
