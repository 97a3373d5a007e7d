/*
 * Draws a marker ring segment for each sector with HasMarker and skips gap groups. Visuals are
 * created when GroupItems change and redrawn in place on each arrange, and both paths share
 * UpdateVisualSector.
 */
using Solrato.Platform20.Evaluation.BinChart.Component.Helpers;
using Solrato.Platform20.Evaluation.BinChart.Component.Renderers;
using System.Linq;
using Solrato.Platform20.Evaluation.BinChart.Component.DrawingVisuals;

namespace Solrato.Platform20.Evaluation.BinChart.Component.Layers
{
    internal class MarkerLayer : ChartLayer
    {
        protected override void CreateVisualChildren(SectorSize sectorSize)
        {
            VisualChildren.Clear();

            // The separator offset is read again from the layer's font information on each create
            // and update, not cached.
            double separatorDeltaRadius = new FontInformation(this).SeparatorDeltaRadius;
            foreach (var group in GroupItems)
            {
                if (group.IsGap)
                    continue;

                foreach (var sector in group.Sectors)
                {
                    if (!sector.HasMarker)
                        continue;

                    var drawingVisual = new DrawingVisualSector { Sector = sector };
                    UpdateVisualSector(drawingVisual,sectorSize, separatorDeltaRadius);
                    VisualChildren.Add(drawingVisual);
                }
            }
        }

        protected override void UpdateVisualChildren(SectorSize sectorSize)
        {
            double separatorDeltaRadius = new FontInformation(this).SeparatorDeltaRadius;
            // The cast holds because CreateVisualChildren adds only DrawingVisualSector children.
            foreach (DrawingVisualSector drawingVisual in VisualChildren.Cast<DrawingVisualSector>())
            {
                UpdateVisualSector(drawingVisual, sectorSize, separatorDeltaRadius);
            }
        }

        private static void UpdateVisualSector(DrawingVisualSector drawingVisual, SectorSize sectorSize, double separatorDeltaRadius)
        {
            var sector = drawingVisual.Sector;

            // The radii are fixed fractions of MaxRadius, and the outer fraction equals TagLayer's
            // inner one, so markers end where the tag ring begins. Example: MaxRadius 100 gives an
            // outer radius of about 97.19 and an inner radius of about 43.20 plus the separator
            // offset.
            double innerRadius = 0.4319654427645788 * sectorSize.MaxRadius + separatorDeltaRadius;
            double outerRadius = 0.9719222462203023 * sectorSize.MaxRadius;

            MarkerRenderer.DrawMarker(drawingVisual, sectorSize.HalfWidth, sectorSize.HalfHeight,innerRadius, outerRadius,  sector.StartAngle, sector.StopAngle);

        }

    }
}
