/*
 * Extends RackTray with a UsedUntilCycle value and name lookups that treat a rack position as used
 * only when its rack holds booked vials. Clone goes through the copy constructor, so the copy
 * keeps UsedUntilCycle together with whatever the base copy constructor carries over.
 */
using Solrato.Platform20.Common.Positioning.RackPositions;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.MethodRun.RackHandling
{
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public class MethodRackTray : RackTray
    {
        public int UsedUntilCycle { get; set; }

        #region Constructors

        public MethodRackTray(int maxRacksInTray) : base(maxRacksInTray)
        {
        }

        public MethodRackTray(IEnumerable<Rack> racks) : base(racks)
        {
        }

        public MethodRackTray(MethodRackTray source)
            : base(source)
        {
            UsedUntilCycle = source.UsedUntilCycle;
        }
        #endregion
        

        /// <summary>
        /// An empty position counts as unused; otherwise the rack itself decides by whether any of
        /// its vials are booked.
        /// </summary>
        public bool IsRackPositionUsed(int rackPosition)
        {
            Rack rack = RackAtPosition[rackPosition];
            if (rack == null)
            {
                return false;
            }

            return rack.ContainsAnyBookedVials();
        }

        /// <summary>
        /// Reports a present rack by name even if none of its vials are booked, and gives "None"
        /// only for an empty position.
        /// </summary>
        public string GetRackName(int rackPosition)
        {
            return RackAtPosition[rackPosition]?.FileNameWithoutExtension ?? "None";
        }

        /// <summary>
        /// Falls back to defaultName when the rack is present but unbooked, so such a rack is
        /// reported the same as no rack.
        /// </summary>
        public string GetRackName(int rackPosition, string defaultName, bool useDefaultNameIfNotUsed)
        {
            if (!IsRackPositionUsed(rackPosition))
            {
                return defaultName;
            }
            return RackAtPosition[rackPosition]?.FileNameWithoutExtension ?? defaultName;
        }

        public override RackTray Clone()
        {
            return new MethodRackTray(this);
        }
    }
}
