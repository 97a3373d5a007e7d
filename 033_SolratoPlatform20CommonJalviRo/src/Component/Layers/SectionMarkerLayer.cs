/*
 * Draws each section marker as a filled strip MarkerHeight pixels tall, sitting DistanceFromAxis
 * pixels above the layer's bottom edge. Its horizontal extent is mapped from data to screen
 * through XAxis. Changing Markers, XAxis or the axis mapping invalidates arrange, and
 * ArrangeOverride then rebuilds one DrawingVisual per marker from scratch. FindToolTip hit-tests
 * the same band and screen span to return a marker's tooltip. For both directions the layer
 * reports Range.NoBounds as its data range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;
using Solrato.Platform20.Common.JalviRo.Component.Shapes;
using Rectangle = Solrato.Platform20.Common.JalviRo.Component.Shapes.RectangleShape;

namespace Solrato.Platform20.Common.JalviRo.Component.Layers
{
  public class SectionMarkerLayer : ChartLayer
  {
    public static readonly DependencyProperty XAxisProperty = DependencyProperty.Register(
      "XAxis", typeof (Axis), typeof (SectionMarkerLayer),
      new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange));

    /// <summary>
    /// The callback runs only when a different list instance is assigned, so adding to or removing
    /// from the current list does not redraw.
    /// </summary>
    public static readonly DependencyProperty MarkersProperty = DependencyProperty.Register(
      "Markers", typeof (List<IChartSectionMarker>), typeof (SectionMarkerLayer),
      new PropertyMetadata(null, OnChartEventsChanged));

    /// <summary>
    /// With a layer 200 high, the strip spans y 190 to 195.
    /// </summary>
    private const int MarkerHeight = 5;
    private const int DistanceFromAxis = 5;

    private readonly VisualCollection _visualChildren;
    protected override int VisualChildrenCount { get { return _visualChildren.Count; } }

    public Axis XAxis
    {
      get { return (Axis) GetValue(XAxisProperty); }
      set { SetValue(XAxisProperty, value); }
    }

    public List<IChartSectionMarker> Markers
    {
      get { return (List<IChartSectionMarker>) GetValue(MarkersProperty); }
      set { SetValue(MarkersProperty, value); }
    }

    public SectionMarkerLayer()
    {
      _visualChildren = new VisualCollection(this);
    }

    /// <summary>
    /// Reference equality: an axis equal in value but a different instance returns false.
    /// </summary>
    public override bool IsAxisUsed(Axis axis)
    {
      return ReferenceEquals(XAxis, axis);
    }

    public override Api.Range LayerDataRange(bool horizontal)
    {
      return Api.Range.NoBounds;
    }

    private static void OnChartEventsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((SectionMarkerLayer) d).RecreateEvents();
    }

    private void RecreateEvents()
    {
      InvalidateArrange();
    }

    /// <summary>
    /// Marker screen positions depend on the axis mapping, so they are rebuilt on the next arrange.
    /// </summary>
    internal override void UpdateAfterAxisChange()
    {
      InvalidateArrange();
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
      // Clips to the layer's bounds so a marker reaching past the visible axis range is cut off at
      // the edge.
      Clip = new RectangleGeometry(new Rect(new Point(0, 0),
                                            new Point(finalSize.Width, finalSize.Height)));

      // Cleared first so visuals from earlier arranges do not pile up.
      _visualChildren.Clear();

      // A null Markers list draws nothing.
      foreach (var marker in Markers ?? Enumerable.Empty<IChartSectionMarker>())
      {
        var visual = new DrawingVisual();
        using (var context = visual.RenderOpen())
        {
          var x1 = XAxis.ToScreen(marker.X1, finalSize.Width);
          var x2 = XAxis.ToScreen(marker.X2, finalSize.Width);
          // For example, X1 mapped to 20 and X2 mapped to 60 give a rectangle 40 wide, drawn from
          // x = 20.
          var rectangle = new Rectangle(x2 - x1, MarkerHeight, true);
          // The top edge is height - 5 - 5, so 190 for a 200-high layer. The isSelected argument
          // is false.
          rectangle.Draw(context, marker.Color, false, x1, finalSize.Height - MarkerHeight - DistanceFromAxis);
        }
        _visualChildren.Add(visual);
      }
      return base.ArrangeOverride(finalSize);
    }

    /// <summary>
    /// ActualWidth and ActualHeight are the size of the last arrange, so the hit test uses the same
    /// geometry as the drawing. Both bounds are exclusive: at height 200 only y strictly between
    /// 190 and 195 hits. Markers without a tooltip are skipped, the first match in list order wins,
    /// and null means no hit.
    /// </summary>
    public override string FindToolTip(Point position)
    {
      var width = ActualWidth;
      var height = ActualHeight;

      var mouseYOnMarker = position.Y > height - MarkerHeight - DistanceFromAxis &&
                           position.Y < height - DistanceFromAxis;

      foreach (var chartSectionMarker in Markers?.Where(m => !string.IsNullOrEmpty(m.Tooltip)) ??
                                         Enumerable.Empty<IChartSectionMarker>())
      {
        var x1 = XAxis.ToScreen(chartSectionMarker.X1, width);
        var x2 = XAxis.ToScreen(chartSectionMarker.X2, width);

        var mouseXOnMarker = position.X > x1 && position.X < x2;

        if (mouseXOnMarker && mouseYOnMarker)
        {
          return chartSectionMarker.Tooltip;
        }
      }
      return null;
    }

    protected override Visual GetVisualChild(int index)
    {
      if (index < 0 || index >= _visualChildren.Count)
        throw new ArgumentOutOfRangeException("index");
      return _visualChildren[index];
    }
  }
}
