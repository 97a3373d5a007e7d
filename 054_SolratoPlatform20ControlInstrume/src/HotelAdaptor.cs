/*
 * Converts rack and tray data in both directions between the instrument-management types (IRack,
 * IRackTray, Rack, RackTray) and the method-run types (RP.Rack, MethodRackTray, RackManager). The
 * To* methods build method-run trays indexed by tray id so that a tray's id becomes its place in
 * the list. The From* methods rebuild trays numbered from 1 and carry the booked vials of each
 * rack back across.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.Control.MethodRun.RackHandling;

using RP = Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    public static class HotelAdaptor
    {
        public static RP.Rack ToMethodRunRack(IRack source)
        {
            // A rack without a TrayRack is given a new default RackDefinition; only the definition
            // and UserDefinedId are carried over, not vial bookings.
            return source == null ? null : new RP.Rack(source.TrayRack?.RackDefinition ?? new RackDefinition()) { UserDefinedId = source.UserDefinedId };
        }

        public static MethodRackTray ToMethodRunRackTray(IRackTray tray)
        {
            // The two-slot tray holds the sample rack at index 0 and the reagent rack at index 1;
            // a null tray maps to null.
            var methodrunRackTray = tray == null ? null : new MethodRackTray(2)
            {
                [0] = ToMethodRunRack(tray.SampleRack),
                [1] = ToMethodRunRack(tray.ReagentRack),
                TrayPositionInHotel = tray.TrayPositionInHotel
            };
            return methodrunRackTray;
        }

        public static List<MethodRackTray> ToMethodRunRackTraysList(List<IRackTray> trays)
        {
            if (trays == null)
                return null;

            if (trays.Count > 0)
            {
                // When every tray has a positive id, the result is positional: slot i-1 holds the
                // tray with id i, and missing ids become null entries. For example, ids {1, 3}
                // give [tray1, null, tray3].
                if (trays.All(t => t.Id > 0))
                {
                    var returnList = new List<MethodRackTray>();

                    var max = trays.Max(t => t.Id);
                    for (var i = 1; i <= max; ++i)
                    {
                        var tray = trays.FirstOrDefault(tt => tt.Id == i);
                        returnList.Add(ToMethodRunRackTray(tray));
                        // A duplicate id is detected only after the first match has been added, so
                        // the call throws rather than returning a partial list.
                        if (trays.Count(tt => tt.Id == i) > 1)
                            throw new ArgumentException(FormattableString.Invariant($"Tray id {i} is used multiple times"), nameof(trays));
                    }

                    return returnList;
                }
                // Mixing positive and non-positive ids is rejected; if no tray has a positive id,
                // the input order is kept as is.
                if (trays.Count(tt => tt.Id > 0) > 0)
                    throw new ArgumentException(FormattableString.Invariant($"Tray Id is not assigned to all trays"), nameof(trays));
            }
            return trays.Select(ToMethodRunRackTray).ToList();
        }

        public static RackManager ToMethodRunRackManager(List<IRackTray> trays, Rack reagentStation)
        {
            // The reagent station is required because its TrayRack is passed to the RackManager
            // constructor along with the converted tray list.
            if (reagentStation == null) throw new ArgumentNullException(nameof(reagentStation));

            return new RackManager(true, ToMethodRunRackTraysList(trays), reagentStation.TrayRack);
        }

        // Back to the nGui / IRs Instrument Management coordinate system / datatypes

        public static IRack FromMethodRunRack(RP.Rack fromRack)
        {
            // A null input yields an empty Rack rather than null, so callers always receive an
            // object.
            if (fromRack == null) 
                return new Rack();

            var rack = new Rack(fromRack.RackDefinition) { UserDefinedId = fromRack.UserDefinedId };

            // Each booked vial is looked up by name in the new rack's TrayRack and booked there,
            // and any booking marks the whole rack as used.
            foreach (var v in fromRack.Vials.Where(v => v.IsBooked).Select(v => v.Name))
            {
                rack.TrayRack.GetVial(v).IsBooked = true;
                rack.IsUsed = true;
            }
            return rack;
        }

        public static IRackTray FromMethodRunRackTray(MethodRackTray fromTray, int useId)
        {
            // The rack at position 2 and the rack at position 1 are passed to RackTray in that
            // order; a null tray still yields a RackTray carrying the given id.
            var tray = fromTray == null ? new RackTray(useId, "")  
                : new RackTray(useId, "", FromMethodRunRack(fromTray.RackAtPosition[2]), FromMethodRunRack(fromTray.RackAtPosition[1])) { TrayPositionInHotel = fromTray.TrayPositionInHotel, UsedUntilCycle = fromTray.UsedUntilCycle };
            return tray;
        }

        // The  MethodRunAssembly::RackManager can in principle have several empty reagent trays at end of list but the IRs RackManager handles one tray, only.
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public static List<IRackTray> FromMethodRunRackManager(RackManager rackManager, int? maxShelf = null)
        {
            if (rackManager == null)
                return null;

            if (!maxShelf.HasValue)
                maxShelf = int.MaxValue;

            var returnList = new List<IRackTray>();

            // Ids are assigned from 1 in list order, and maxShelf caps the count: maxShelf 2 on
            // three trays returns ids 1 and 2 only, and null means no cap.
            var id = 1;
            foreach (var t in rackManager.Trays)
            {
                if (maxShelf < id)
                    break;
                returnList.Add(FromMethodRunRackTray(t, id++));
            }

            return returnList;
        }
    }
}
