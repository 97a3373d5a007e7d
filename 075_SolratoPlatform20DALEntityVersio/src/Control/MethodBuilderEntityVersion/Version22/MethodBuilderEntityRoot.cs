/*
 * Groups a method entity and an immobilization method entity under one EntityRoot for this schema
 * version. The class carries no DataContract attributes of its own, and neither property is
 * created here, so each is null until assigned.
 */
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22
{
    public class MethodBuilderEntityRoot : EntityRoot
    {
        public Method MethodEntity { get; set; }

        public ImmobilizationMethod ImmobilizationMethodEntity { get; set; }
    }
}
