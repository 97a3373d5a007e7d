/*
 * Declares a cycle template kind with no members beyond CycleTemplate's command list.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization
{
    public class ImmobilizationCycleTemplate: CycleTemplate
    {
    }
}
