/*
 * Two value kinds for variables: Text is 0, Numeric is 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands
{
    public enum VariableValueType
    {
        Text,
        Numeric
    }
}
