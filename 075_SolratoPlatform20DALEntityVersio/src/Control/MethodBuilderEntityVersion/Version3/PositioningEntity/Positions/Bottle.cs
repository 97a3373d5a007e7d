using System;
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity.Positions
{
    // please append new entries to the end of the enum
    public enum Bottle
    {
        /// <summary>
        /// None is 0, Water 1, Buffer 2, CustomReagent 3 and NoViablePosition 4. An unset field
        /// means None.
        /// </summary>
        None
        , Water
        , Buffer
        , CustomReagent
        , NoViablePosition
    }
}
