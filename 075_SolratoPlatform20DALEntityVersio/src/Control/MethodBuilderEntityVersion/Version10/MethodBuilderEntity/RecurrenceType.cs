/*
 * Recurrence modes: None (0), Every (1) and Distribute (2).
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity
{
    public enum RecurrenceType
    {
        None, Every, Distribute
    }
}
