/*
 * Bottle choices, with None as 0 and NoViablePosition as 4.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity.Positions
{
    public enum Bottle
    {
        None, Water, Buffer, CustomReagent, NoViablePosition
    }
}
