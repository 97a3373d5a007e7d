/*
 * Drawing visual that carries a GroupItem, which can be read back from the visual after a hit
 * test.
 */
using System.Windows.Media;
using Solrato.Platform20.Evaluation.BinChart.Component.DataItems;

namespace Solrato.Platform20.Evaluation.BinChart.Component.DrawingVisuals
{
    internal class DrawingVisualGroup : DrawingVisual
    {
        public GroupItem Group { get; set; }
    }
}
