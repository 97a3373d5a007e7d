/*
 * Drawing visual that carries a SectorItem; TagLayer reads it back from hit-test results.
 */
using Solrato.Platform20.Evaluation.BinChart.Component.DataItems;
using System.Windows.Media;

namespace Solrato.Platform20.Evaluation.BinChart.Component.DrawingVisuals
{
    internal class DrawingVisualSector : DrawingVisual
    {
        public SectorItem Sector { get; set; }
    }
}
