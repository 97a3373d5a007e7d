/*
 * Places labels on the ring. Each non-gap group's text is centred in the narrow band just outside
 * the smaller radius. Each sector's text runs radially across the wide band out to the larger
 * radius. Visuals are created group first, then its sectors, and redrawn in place on resize with
 * fresh font metrics. A label whose room is smaller than one font height is cleared to an empty
 * drawing, so labels appear or vanish as the chart resizes.
 */
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Evaluation.BinChart.Component.DataItems;
using Solrato.Platform20.Evaluation.BinChart.Component.DrawingVisuals;
using Solrato.Platform20.Evaluation.BinChart.Component.Helpers;
using Solrato.Platform20.Evaluation.BinChart.Component.Renderers;
using BrushesAndCommon = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Evaluation.BinChart.Component.Layers
{
    internal class TextLayer : ChartLayer
    {
        #region ChartLayer
        protected override void CreateVisualChildren(SectorSize sectorSize)
        {
            VisualChildren.Clear();
            // Font metrics are read once and shared by every label in the pass.
            var fontInformation = new FontInformation(this);
            foreach (var group in GroupItems)
            {
                if (group.IsGap)
                {
                    continue;
                }
                var groupVisual = new DrawingVisualGroup { Group = group };
                UpdateVisualGroup(groupVisual, sectorSize, fontInformation);
                VisualChildren.Add(groupVisual);

                foreach (var sector in group.Sectors)
                {
                    var sectorVisual = new DrawingVisualSector { Sector = sector };
                    UpdateVisualSector(sectorVisual, sectorSize, fontInformation);
                    VisualChildren.Add(sectorVisual);
                }
            }
        }

        protected override void UpdateVisualChildren(SectorSize sectorSize)
        {
            var fontInformation = new FontInformation(this);
            foreach (var visual in VisualChildren)
            {
                var visualGroup = visual as DrawingVisualGroup;
                if(visualGroup != null)
                {
                    UpdateVisualGroup(visualGroup, sectorSize, fontInformation);
                    continue;
                }
                var visualSector = visual as DrawingVisualSector;
                if(visualSector != null)
                {
                    UpdateVisualSector(visualSector, sectorSize, fontInformation);
                }
            }
        }

        private static void UpdateVisualGroup(DrawingVisualGroup drawingVisual, SectorSize sectorSize, FontInformation fontInformation)
        {
            var groupItem = drawingVisual.Group;
            var outerRadius = .4319654427645788 * sectorSize.MaxRadius;
            // This band runs from 0.43 × MaxRadius outward by SeparatorDeltaRadius, the same band
            // SectorLayer draws below its separator. The text is centred on the band's middle
            // radius.
            var innerRadius = outerRadius + fontInformation.SeparatorDeltaRadius;
            var averageRadius = (outerRadius + innerRadius) / 2;
            // Uses the group's own StartAngle and StopAngle, whereas SectorLayer takes the span
            // from the group's sectors.
            var averageAngle = (groupItem.StartAngle + groupItem.StopAngle) / 2;
            var angleInDegree = (groupItem.StopAngle - groupItem.StartAngle);
            var angleInRad = angleInDegree * System.Math.PI / 180.0;
            // For spans under 90° the limit is the chord at the middle radius. For example, 60° at
            // radius 96.39 gives 2 × 96.39 × sin 30° = 96.39. Wider spans fall back to MaxRadius.
            var maxTextWidth = angleInDegree < 90.0 ? (2.0 * averageRadius * System.Math.Sin(angleInRad / 2.0)) : sectorSize.MaxRadius;
            // Skips the label when the chord is narrower than one line, or when the band would
            // reach past 0.97 × MaxRadius, the ring's larger edge.
            if (maxTextWidth < fontInformation.FontHeight || innerRadius > .9719222462203023 * sectorSize.MaxRadius)
            {
                drawingVisual.RenderOpen().Close();
                return;
            }

            using (var dc = drawingVisual.RenderOpen())
            {
                // Mid-angles strictly between 90 and 270 get 180 added, turning labels on that
                // half of the circle around. For example, 120 becomes 300 while 60 stays 60.
                // Height is capped at one line.
                dc.DrawText(groupItem.Text, averageAngle + (averageAngle > 90.0 && averageAngle < 270.0 ? 180 : 0), fontInformation.FontFamily.Source, fontInformation.FontSize, fontInformation.PixelsPerDip,
                    maxTextWidth, fontInformation.FontHeight, ChartColors.GetBrushFromColor(BrushesAndCommon.ChartColor.N01), PolarConverter.GetPoint(averageRadius, averageAngle));
                drawingVisual.Transform = new TranslateTransform(sectorSize.HalfWidth, sectorSize.HalfHeight);
            }
        }

        private static void UpdateVisualSector(DrawingVisualSector drawingVisual, SectorSize sectorSize, FontInformation fontInformation)
        {
            var sectorItem = drawingVisual.Sector;
            var halfFontHeight = fontInformation.FontHeight / 2.0;
            // The radial span runs from just outside the group band to just inside 0.97 ×
            // MaxRadius, with half a font height trimmed at each end.
            var innerRadius = .4319654427645788 * sectorSize.MaxRadius + fontInformation.SeparatorDeltaRadius + halfFontHeight;
            var outerRadius = .9719222462203023 * sectorSize.MaxRadius - halfFontHeight;
            var averageRadius = (innerRadius + outerRadius) / 2.0;
            var maxTextWidth = outerRadius - innerRadius;
            var sectorAverageAngle = (sectorItem.StartAngle + sectorItem.StopAngle) / 2.0;
            var sectorAngleInDegree = (sectorItem.StopAngle - sectorItem.StartAngle);
            var sectorAngleInRad = sectorAngleInDegree * System.Math.PI / 180.0;
            // Room across the wedge is its chord at the middle radius for spans under 90°, and
            // unlimited above that. For example, 10° at radius 140 gives about 24.4. This value
            // only decides whether to draw; DrawText still receives FontHeight as its limit.
            var maxTextHeight = sectorAngleInDegree < 90.0 ? (2.0 * averageRadius * System.Math.Sin(sectorAngleInRad / 2.0)) : double.PositiveInfinity;
            if (maxTextWidth < fontInformation.FontHeight || maxTextHeight < fontInformation.FontHeight)
            {
                drawingVisual.RenderOpen().Close();
                return;
            }

            using (var dc = drawingVisual.RenderOpen())
            {
                // Rotation is the mid-angle minus 90 below 180, and plus 90 from 180 on. For
                // example, 45 gives −45 and 270 gives 360. The width limit is the radial span.
                dc.DrawText(sectorItem.Text, sectorAverageAngle + (sectorAverageAngle < 180.0 ? -90.0 : 90.0), fontInformation.FontFamily.Source, fontInformation.FontSize, fontInformation.PixelsPerDip,
                    maxTextWidth, fontInformation.FontHeight, ChartColors.GetBrushFromColor(BrushesAndCommon.ChartColor.N01), PolarConverter.GetPoint(averageRadius, sectorAverageAngle));
                drawingVisual.Transform = new TranslateTransform(sectorSize.HalfWidth, sectorSize.HalfHeight);
            }
        }
        #endregion
    }
}
