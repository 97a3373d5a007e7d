/*
 * An empty subclass of CycleTemplate, registered as a known type on CycleTemplate, that keeps
 * immobilization templates distinct in stored data.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity;
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Immobilization
{
    public class ImmobilizationCycleTemplate : CycleTemplate
    {
    }
}
