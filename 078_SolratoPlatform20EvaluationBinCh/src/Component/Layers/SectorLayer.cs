/*
 * Builds one ring band per non-gap group, plus one wedge drawn with a transparent brush per
 * sector, all centred on the layer. Each group's visual is added before its sectors' visuals. On
 * resize the existing visuals are redrawn in place, and groups are told apart from sectors by
 * type. FindToolTip accepts only sector visuals, so tooltips come from sectors and not from
 * groups.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Evaluation.BinChart.Component.DataItems;
using Solrato.Platform20.Evaluation.BinChart.Component.DrawingVisuals;
using Solrato.Platform20.Evaluation.BinChart.Component.Helpers;
using Solrato.Platform20.Evaluation.BinChart.Component.Renderers;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Evaluation.BinChart.Component.Layers
{
    internal class SectorLayer : ChartLayer
    {
        #region ChartLayer
        protected override void CreateVisualChildren(SectorSize sectorSize)
        {
            VisualChildren.Clear();
            // Read once per rebuild. It sets how far the separator line sits outside the smaller
            // radius.
            var separatorDeltaRadius = new FontInformation(this).SeparatorDeltaRadius;
            foreach (var group in GroupItems)
            {
                // Gap groups get no visual at all, so neither their band nor their sectors are
                // drawn.
                if (group.IsGap)
                {
                    continue;
                }
                var groupVisual = new DrawingVisualGroup { Group = group };
                UpdateVisualGroup(groupVisual, sectorSize, separatorDeltaRadius);
                VisualChildren.Add(groupVisual);

                foreach (var sector in group.Sectors)
                {
                    var sectorVisual = new DrawingVisualSector { Sector = sector };
                    UpdateVisualSector(sectorVisual, sectorSize);
                    VisualChildren.Add(sectorVisual);
                }
            }
        }

        protected override void UpdateVisualChildren(SectorSize sectorSize)
        {
            // Font metrics are re-read on every resize pass, so the separator follows the current
            // font.
            var separatorDeltaRadius = new FontInformation(this).SeparatorDeltaRadius;
            foreach (Visual visual in VisualChildren)
            {
                var visualGroup = visual as DrawingVisualGroup;
                if(visualGroup != null)
                {
                    UpdateVisualGroup(visualGroup, sectorSize, separatorDeltaRadius);
                    continue;
                }
                var visualSector = visual as DrawingVisualSector;
                if(visualSector != null)
                {
                    UpdateVisualSector(visualSector, sectorSize);
                }
            }
        }

        private static void UpdateVisualGroup(DrawingVisualGroup drawingVisual, SectorSize sectorSize, double separatorDeltaRadius)
        {
            var groupItem = drawingVisual.Group;
            // The group span runs from its first sector's start to its last sector's stop. First
            // and Last throw if a group has no sectors.
            var angle1 = groupItem.Sectors.First().StartAngle;
            var angle2 = groupItem.Sectors.Last().StopAngle;
            // Here innerRadius (0.97 × MaxRadius) is the larger radius and outerRadius (0.43 ×
            // MaxRadius) the smaller.
            var innerRadius = .9719222462203023 * sectorSize.MaxRadius;
            var outerRadius = .4319654427645788 * sectorSize.MaxRadius;
            // The two bands leave a 1-unit ring unfilled between them. With MaxRadius 200 and a
            // delta of 20, outer is about 86.39, separatorOuter 106.39 and separatorInner 105.39.
            // That gives bands of 86.39–105.39 and 106.39–194.38. Min keeps the separator within
            // MaxRadius, and Max keeps it at or above zero.
            var separatorOuterRadius = System.Math.Min(outerRadius + separatorDeltaRadius, sectorSize.MaxRadius);
            var separatorInnerRadius = System.Math.Max(separatorOuterRadius - 1, 0);

            var geometries = new[] 
            {
                SectorRenderer.CreateGeometry(separatorOuterRadius, innerRadius, angle1, angle2),
                SectorRenderer.CreateGeometry(outerRadius, separatorInnerRadius, angle1, angle2)
            };
            SectorRenderer.DrawSector(drawingVisual, geometries, sectorSize.HalfWidth, sectorSize.HalfHeight, groupItem.Brush);
        }

        private static void UpdateVisualSector(DrawingVisualSector drawingVisual, SectorSize sectorSize)
        {
            var sector = drawingVisual.Sector;
            var outerRadius = .4319654427645788 * sectorSize.MaxRadius;
            var innerRadius = .9719222462203023 * sectorSize.MaxRadius;
            // Uses the same two radii as the group bands, so each wedge spans the full ring of its
            // group.
            SectorRenderer.DrawSector(drawingVisual, sectorSize.HalfWidth, sectorSize.HalfHeight, outerRadius, innerRadius, sector.StartAngle, sector.StopAngle, Brushes.Transparent);
        }

        public override string FindToolTip(Point position)
        {
            // Only sector wedges yield a tooltip. A hit on a group band, or on nothing, returns
            // null.
            var hitTestResult = VisualTreeHelper.HitTest(this, position);
            var sector = (hitTestResult?.VisualHit as DrawingVisualSector);
            return sector?.Sector.ToolTip;
        }
        #endregion
    }
}
