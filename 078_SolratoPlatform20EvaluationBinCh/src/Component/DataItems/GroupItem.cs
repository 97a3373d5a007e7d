/*
 * Laid-out group: its sectors, label, id, brush and angular span in degrees. A group with no
 * sectors counts as a gap, and Sectors must be non-null. CentreAngle is the span midpoint, e.g.
 * 252 and 360 give 306.
 */
using Solrato.Platform20.Evaluation.BinChart.Api;
using System.Collections.Generic;
using System.Windows.Media;

namespace Solrato.Platform20.Evaluation.BinChart.Component.DataItems
{
    internal class GroupItem
    {
        public IReadOnlyCollection<SectorItem> Sectors { get; set; }

        public string Text { get; set; }

        public int Id { get; set; }

        public Brush Brush { get; set; }

        public double StartAngle { get; set; }

        public double StopAngle { get; set; }

        public int SectorCount => Sectors.Count;
        public bool IsGap => SectorCount == 0;
        public double CentreAngle => (StartAngle + StopAngle) / 2;


    }
}
