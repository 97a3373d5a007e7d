/*
 * Entity root for this schema that holds a method and an immobilization method side by side,
 * either of which may be null.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19
{
    public class MethodBuilderEntityRoot : Solrato.Platform20.DAL.Entity.Version.Common.EntityRoot
    {
        public MethodBuilderEntity.Method MethodEntity { get; set; }
        public MethodBuilderEntity.Immobilization.ImmobilizationMethod ImmobilizationMethodEntity { get; set; }
    }
}
