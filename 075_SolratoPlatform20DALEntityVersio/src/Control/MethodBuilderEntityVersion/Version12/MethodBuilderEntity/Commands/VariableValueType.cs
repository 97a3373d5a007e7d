/*
 * Names two kinds of variable value. Text is 0 and Numeric is 1, numbered implicitly by
 * declaration order.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands
{
    public enum VariableValueType
    {
        Text
        , Numeric
    }
}
