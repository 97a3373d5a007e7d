/*
 * Lays groups out around a full circle in degrees. Each sector takes three units and each group
 * without sectors takes one blank unit, and an angle is a unit count's share of 360. Only groups
 * with sectors yield a GroupItem, coloured by a counter that skips gaps. Results are produced
 * lazily, so the counts run when enumeration starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.BinChart.Api;
using Solrato.Platform20.Evaluation.BinChart.Component.DataItems;

namespace Solrato.Platform20.Evaluation.BinChart.Component.Factories
{
    internal static class GroupItemFactory
    {
        public static IEnumerable<GroupItem> Create(IReadOnlyCollection<IBinGroup> groups)
        {
            int gapCount = groups.Count(s => !s.Sectors.Any());
            int sectorCount = groups.Sum(s => s.Sectors.Count);

            // Example: groups with 2 sectors, none, and 1 sector give gapCount 1, sectorCount 3
            // and totalCount 10. With no groups the loop never runs, so no division by zero is
            // reached.
            int totalCount = gapCount + 3*sectorCount;

            int sectorCounter = 0;
            int colorCounter = 0;


            foreach (IBinGroup group in groups)
            {
                int sectorsInGroup = group.Sectors.Count;

                // A gap only moves the position on by one unit. In the example group one spans 0
                // to 216, the gap moves the counter from 6 to 7, and group three spans 252 to 360.
                if (sectorsInGroup == 0)
                    sectorCounter++;
                else
                {
                    double deltaGapAngle = ConvertToAngle(3, totalCount);
                    double startAngle = ConvertToAngle(sectorCounter, totalCount);
                    double additionalAngle = ConvertToAngle(sectorsInGroup*3, totalCount);
                    double stopAngle = startAngle + additionalAngle;
                    // The tag is 0.6 of a unit, a fifth of a sector's three units; that is 21.6
                    // degrees in the example.
                    double deltaTagAngle = ConvertToAngle(0.6, totalCount);

                    var brush = BinChartColors.GetGroupBrushByIndex(colorCounter);
                    colorCounter++;

                    IEnumerable<SectorItem> sectors = Create(group.Sectors, startAngle, deltaGapAngle, deltaTagAngle).ToList();
                    yield return new GroupItem
                        {Sectors = sectors.ToList(), Text = group.Text, Id = group.Id, Brush = brush, StartAngle = startAngle, StopAngle = stopAngle};
                    sectorCounter += 3*sectorsInGroup;
                }
            }
        }

        /// <summary>
        /// Sector i spans from i to i+1 steps past startGroupAngle, with its tag centred on the
        /// midpoint. Example: 0 to 216 degrees, second sector 108 to 216, tag 151.2 to 172.8.
        /// </summary>
        private static IEnumerable<SectorItem> Create(IEnumerable<IBinSector> sectors, double startGroupAngle, double deltaSectorAngle, double deltaTagAngle)
        {
            int index = 0;
            foreach (IBinSector sector in sectors)
            {
                double startAngle = startGroupAngle + deltaSectorAngle*index;
                double textAngle = startGroupAngle + deltaSectorAngle*(index + 0.5);
                double stopAngle = startGroupAngle + deltaSectorAngle*(index + 1);
                double tagStartAngle = textAngle - deltaTagAngle/2;
                double tagStopAngle = textAngle + deltaTagAngle/2;


                yield return new SectorItem
                {
                    Text = sector.Text,
                    ToolTip = sector.ToolTip,
                    TagBrush = BinChartColors.GetTagBrushByIndex(sector.TagIndex),
                    TagText = sector.TagText,
                    StartAngle = startAngle,
                    StopAngle = stopAngle,
                    TagStartAngle = tagStartAngle,
                    TagStopAngle = tagStopAngle,
                    HasMarker =  sector.HasMarker
                };

                index++;
            }
        }


        private static double ConvertToAngle(double counter, double count) => 360.0*counter/count;
    }
}
