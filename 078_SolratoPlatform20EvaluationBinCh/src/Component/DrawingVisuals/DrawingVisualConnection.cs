/*
 * Drawing visual that carries a ConnectionItem, which can be read back from the visual after a hit
 * test.
 */
using Solrato.Platform20.Evaluation.BinChart.Component.DataItems;
using System.Windows.Media;

namespace Solrato.Platform20.Evaluation.BinChart.Component.DrawingVisuals
{
    internal class DrawingVisualConnection : DrawingVisual
    {
        public ConnectionItem Connection { get; set; }

    }

}
