using System;
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity.Positions
{
    // please append new entries to the end of the enum
    public enum Bottle
    {
        /// <summary>
        /// None is 0 and NoViablePosition is 4. Adding a bottle anywhere but last renumbers the
        /// ones after it.
        /// </summary>
        None
        , Water
        , Buffer
        , CustomReagent
        , NoViablePosition
    }
}
