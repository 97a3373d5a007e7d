/*
 * Two variable value kinds with implicit numbers: Text is 0 and Numeric is 1.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands
{
    public enum VariableValueType
    {
        Text
        , Numeric
    }
}
