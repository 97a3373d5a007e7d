/*
 * Gathers a full plate strategy with lists of positioning groups and plate definitions; neither
 * list is created here, so both stay null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.PositioningEntity
{
    public class PositioningSettings 
    {
        #region Properties

        public FullPlateStrategy FullPlateStrategy { get; set; }
        public List<PositioningGroup> Groups { get; set; }

        public List<PlateDefinition> PlateDefinitions { get; set; }

        #endregion
    }
}
