/*
 * Marks a value as Text (0) or Numeric (1); CustomVariable.ValueType uses it.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands
{
    public enum VariableValueType
    {
        Text, Numeric
    }
}
