/*
 * Picks eight wells from one row of a rack's grid, evenly spaced across the columns and aligned to
 * the column of a given plate position.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Common.Positioning
{
    public class PositioningTray : RackTray
    {
        public PositioningTray(IEnumerable<Rack> racks)
            : base(racks)
        { }

        /// <summary>
        /// Always returns exactly 8 vials, from columns offset, offset + spacing, and so on up to
        /// offset + 7 × spacing.
        /// </summary>
        private static List<Vial> MakeVialList(VialsGrid grid, int rowNum, int spacing, int offset)
        {
            var vialList = new List<Vial>();

            for (int j = 0; j < 8; j++)
            {
                vialList.Add(grid.Vial(rowNum, j * spacing + offset));
            }

            return vialList;                    
        }

        public List<Vial> GetVialListFromPosition(int rackIndex, VialPosition platePosition)
        {
            if (platePosition == null)
            {
                throw new ArgumentNullException("platePosition");
            }

            if (rackIndex > Count)
            {
                throw new ArgumentOutOfRangeException("rackIndex");
            }

            // rackIndex is zero-based; RackAtPosition is looked up at rackIndex + 1.
            var grid = RackAtPosition[rackIndex + 1].Grid;

            var row = platePosition.Row;
            // For a 24-column grid, spacing is 3 and column 5 gives offset 2, so columns 2, 5, …,
            // 23 are returned. Grids with fewer than 8 columns give spacing 0 and repeat one well.
            var spacing = grid.ColCount/8;
            // A grid with 8 to 15 columns gives spacing 1 and offset 0, so the first eight columns
            // are returned whatever column is given.
            var offset = spacing > 0 ? platePosition.Column%spacing : platePosition.Column%2;

            return MakeVialList(grid, row, spacing, offset);
        }
    }
}
