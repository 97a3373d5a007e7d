/*
 * Models storage as a list of trays, each a list of racks with a vial grid, plus one custom
 * reagent flask. A position is addressed by tray index, rack index within that tray, and grid row
 * and column. Direct lookups index Trays and throw on an out-of-range index, while the name and
 * vial searches scan trays in order and report -1 or false when nothing matches.
 * GlobalPositioningError is where ErrorHandler records hotel-wide failures.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Common.Positioning
{
    public partial class Hotel
    {
        /// <summary>
        /// Gets the reagent bottle
        /// </summary>
        public CustomReagentFlask CustomReagentFlask { get; private set; }

        /// <summary>
        /// The outer index is the tray and the inner index is the rack within that tray.
        /// </summary>
        public List<PositioningTray> Trays { get; private set; }

        /// <summary>
        /// Global Error with Position Solutions picture for the tray like in ActiveRun (positioning Error Image even without row selection)
        /// </summary>
        public ErrorInfo GlobalPositioningError { get; set; }

        public Hotel(List<PositioningTray> trays)
        {
            this.Trays = trays;
            // The flask starts out holding an empty vial rather than null content.
            this.CustomReagentFlask = new CustomReagentFlask() { Content = new EmptyPositioningVial()};
        }

        public Vial GetVial(HotelPosition pos)
        {
            // The grid is indexed row first, then column.
            return Trays[pos.TrayIndex][pos.RackIndex].Grid[pos.Position.Row, pos.Position.Column];
        }

        /// <summary>
        /// Gets all plate names where the user has transferred vials during hotel editing
        /// </summary>
        public List<string> PlateNamesUsedPlates()
        {
            List<string> usedPlates = new List<string>();
            foreach (PositioningTray tray in this.Trays)
            {
                // Once any vial in a tray is booked, the name of every rack in that tray is added,
                // not only the racks holding booked vials.
                if (tray.ContainsAnyBookedVials())
                {
                    usedPlates.AddRange(tray.Select(p => p.Name).ToList());
                }
            }

            return usedPlates;
        }

        public List<string> PlateNames()
        {
            return this.Trays.SelectMany(t => t).Select(p => p.Name).ToList();
        }

        public string PlateName(InjectPosition position)
        {
            if (position == null)
            {
                throw new System.ArgumentNullException(nameof(position));
            }

            return this.Trays[position.HotelPosition.TrayIndex][position.HotelPosition.RackIndex].Name;
        }

        public int TrayIndexFromPlateName(string plateName)
        {
            for (int index = 0; index < this.Trays.Count; ++index)
            {
                // The first tray containing a rack with that name wins, and -1 means no tray
                // matched.
                if (this.Trays[index].Any(p => p.Name == plateName))
                {
                    return index;
                }
            }

            return -1;
        }
        public int PlateIndexFromPlateName(string plateName)
        {
            for (int index = 0; index < this.Trays.Count; ++index)
            {
                Rack plateInTray = this.Trays[index].FirstOrDefault(p => p.Name == plateName);

                if (plateInTray != null)
                {
                    // Returns the rack's index inside its own tray, not across the hotel, so the
                    // second rack of any tray gives 1.
                    return this.Trays[index].ToList().IndexOf(plateInTray);
                }
            }

            return -1;
        }

        public bool TryGetVialPosition(Vial vial, out InjectPosition injectPosition)
        {
            injectPosition = null;

            if (vial == null)
            {
                return false;
            }

            var trayCount = this.Trays.Count;
            for (var trayIndex = 0; trayIndex < trayCount; trayIndex++)
            {
                PositioningTray tray = this.Trays[trayIndex];
                var rackCount = tray.Count;
                for (var rackIndex = 0; rackIndex < rackCount; rackIndex++)
                {
                    // In each rack only the cell at the vial's own row and column is checked. The
                    // bounds test comes first so Vial() is never called outside the grid; for
                    // example, a grid with three columns is skipped for a vial at column 3.
                    if (tray[rackIndex].Grid.ColCount > vial.Column && tray[rackIndex].Grid.RowCount > vial.Row && tray[rackIndex].Grid.Vial(vial.Row, vial.Column) == vial)
                    {
                        // The first match in tray-then-rack order gives the position.
                        injectPosition = new InjectPosition(new HotelPosition(trayIndex, rackIndex, vial.Row, vial.Column));
                        return true;
                    }
                }
            }

            return false;
        }

        public InjectPosition VialPosition(Vial vial)
        {
            if (vial == null)
            {
                throw new System.ArgumentNullException(nameof(vial));
            }

            // Wraps the search and turns a miss into an ArgumentException.
            if (this.TryGetVialPosition(vial, out InjectPosition injectPosition))
            {
                return injectPosition;
            }

            throw new System.ArgumentException("Vial not present in hotel", nameof(vial));
        }

        public PositioningVial GetVialFromPosition(InjectPosition position)
        {
            // Bottle positions have no hotel coordinates, so the flask's content is returned
            // directly.
            if (position.IsBottle)
            {
                return this.CustomReagentFlask.Content;
            }

            // Other positions are looked up through the rack's GetVial using the position's text,
            // and the vial's content is returned.
            return this.Trays[position.HotelPosition.TrayIndex][position.HotelPosition.RackIndex].GetVial(position.HotelPosition.Position.ToString()).VialContent;
        }
    }
}
