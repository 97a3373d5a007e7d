/*
 * Laid-out sector: label, tooltip, tag text and brush, its angular span, the narrower tag span
 * centred inside it, and whether a marker is drawn.
 */
using System.Windows.Media;

namespace Solrato.Platform20.Evaluation.BinChart.Component.DataItems
{
    internal class SectorItem
    {
        public string Text { get; set; }

        public string ToolTip { get; set; }
        public string TagText { get; set; }

        public Brush TagBrush { get; set; }

        public double StartAngle { get; set; }

        public double StopAngle { get; set; }

        public double TagStartAngle { get; set; }

        public double TagStopAngle { get; set; }
        public bool HasMarker { get; set; }

    }

}
