/*
 * Draws one tag arc for each sector of every non-gap group in that sector's tag brush, and answers
 * tooltip requests with the tag text under the point. Visuals are rebuilt when GroupItems change
 * and redrawn in place on each arrange.
 */
using Solrato.Platform20.Evaluation.BinChart.Component.Helpers;
using System.Windows;
using System.Windows.Media;
using System.Linq;
using Solrato.Platform20.Evaluation.BinChart.Component.DrawingVisuals;
using Solrato.Platform20.Evaluation.BinChart.Component.Renderers;

namespace Solrato.Platform20.Evaluation.BinChart.Component.Layers
{
    internal class TagLayer : ChartLayer
    {
        protected override void CreateVisualChildren(SectorSize sectorSize)
        {
            VisualChildren.Clear();

            foreach (var group in GroupItems)
            {
                if (group.IsGap)
                    continue;

                foreach (var sector in group.Sectors)
                {
                    var drawingVisual = new DrawingVisualSector {Sector = sector};
                    UpdateVisual(drawingVisual, sectorSize);
                    VisualChildren.Add(drawingVisual);
                }
            }
        }

        protected override void UpdateVisualChildren(SectorSize sectorSize)
        {
            foreach (DrawingVisualSector drawingVisual in VisualChildren.Cast<DrawingVisualSector>())
            {
                UpdateVisual(drawingVisual, sectorSize);
            }
        }

        private static void UpdateVisual(DrawingVisualSector drawingVisual, SectorSize sectorSize)
        {
            var sector = drawingVisual.Sector;
            var tagBrush = sector.TagBrush;

            // The tag ring fills the outer band, from the fraction MarkerLayer uses as its outer
            // radius up to MaxRadius itself, over the narrow tag span rather than the full sector
            // span.
            double innerRadius = 0.9719222462203023*sectorSize.MaxRadius;
            double outerRadius = 1.0*sectorSize.MaxRadius;

            SectorRenderer.DrawSector(drawingVisual, sectorSize.HalfWidth, sectorSize.HalfHeight, innerRadius, outerRadius, sector.TagStartAngle, sector.TagStopAngle, tagBrush);
        }


        public override string FindToolTip(Point position)
        {
            // Returns null when nothing is hit or when the hit is not a sector visual.
            var visual = VisualTreeHelper.HitTest(this, position)?.VisualHit as DrawingVisualSector;
            return visual?.Sector.TagText;
        }

    }
}
