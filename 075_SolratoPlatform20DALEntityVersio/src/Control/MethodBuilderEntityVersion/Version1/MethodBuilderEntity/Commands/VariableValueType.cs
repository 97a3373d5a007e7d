/*
 * Marks a variable value as Text (0) or Numeric (1); no other kind exists.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Commands
{
    public enum VariableValueType
    {
        Text, Numeric
    }
}
