/*
 * Draws a rectangle with rounded corners as a Shape and returns a GenericAutomationPeer for
 * itself. Arrange computes the drawing rectangle from the final size, the stroke thickness and
 * Stretch, and stores it in _rect. OnRender, RenderedGeometry and DefiningGeometry all read that
 * stored rectangle, so they reflect the last arrange pass.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
namespace Solrato.Platform20.Common.Resources.Controls {
  public class RectangleWithAutomationSupport : Shape {
    public static readonly DependencyProperty RadiusXProperty;
    public static readonly DependencyProperty RadiusYProperty;
    /// <summary>
    /// Stays Rect.Empty until the first arrange pass fills it.
    /// </summary>
    private Rect _rect = Rect.Empty;
    public RectangleWithAutomationSupport() {
    }
    protected override AutomationPeer OnCreateAutomationPeer() {
      return new GenericAutomationPeer(this);
    }
    static RectangleWithAutomationSupport() {
      // AffectsRender makes a radius change trigger a new OnRender without a new layout pass.
      RadiusXProperty = DependencyProperty.Register("RadiusX", typeof(double), typeof(RectangleWithAutomationSupport), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
      RadiusYProperty = DependencyProperty.Register("RadiusY", typeof(double), typeof(RectangleWithAutomationSupport), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
      Shape.StretchProperty.OverrideMetadata(typeof(RectangleWithAutomationSupport),
                                             new FrameworkPropertyMetadata(Stretch.Fill));
    }
    [TypeConverter(typeof(LengthConverter))]
    public double RadiusX {
      get {
        return (double)GetValue(RadiusXProperty);
      }
      set {
        SetValue(RadiusXProperty, value);
      }
    }
    [TypeConverter(typeof(LengthConverter))]
    public double RadiusY {
      get {
        return (double)GetValue(RadiusYProperty);
      }
      set {
        SetValue(RadiusYProperty, value);
      }
    }
    public override Geometry RenderedGeometry {
      get {
        return new RectangleGeometry(_rect, RadiusX, RadiusY);
      }
    }
    public override Transform GeometryTransform {
      get {
        return Transform.Identity;
      }
    }
    protected override Geometry DefiningGeometry {
      get {
        return new RectangleGeometry(_rect, RadiusX, RadiusY);
      }
    }
    protected override Size MeasureOverride(Size constraint) {
      if (Stretch == Stretch.UniformToFill) {
        double width = constraint.Width;
        double height = constraint.Height;
        if (double.IsInfinity(width) && double.IsInfinity(height)) {
          return GetNaturalSize();
        }
        // When both bounds are finite, the larger one is taken, so 100x50 gives a 100x100 square;
        // when one bound is infinite, Math.Min picks the finite one, so 100 by infinity also gives
        // 100x100.
        width = !double.IsInfinity(width) && !double.IsInfinity(height) ? Math.Max(width, height) : Math.Min(width, height);
        return new Size(width, width);
      }
      // Other Stretch modes ask only for the stroke thickness in each direction, which leaves the
      // real size to whatever the parent arranges.
      return GetNaturalSize();
    }
    protected override Size ArrangeOverride(Size finalSize) {
      double strokeThickness = StrokeThickness;
      double halfStroke = strokeThickness / 2.0;
      // Insets the rectangle by half the stroke so the pen stays inside the bounds; for example,
      // finalSize 100x50 with stroke 2 gives (1,1,98,48), and Math.Max keeps the width and height
      // from going negative.
      _rect = new Rect(halfStroke, halfStroke, Math.Max(0.0, finalSize.Width - strokeThickness), Math.Max(0.0, finalSize.Height - strokeThickness));
      switch (Stretch) {
        case Stretch.None:
          _rect.Width = _rect.Height = 0.0;
          break;
        case Stretch.Uniform:
          // Uniform uses the shorter side, so 98x48 becomes 48x48. UniformToFill below uses the
          // longer side, giving 98x98, which can extend past finalSize.
          if (_rect.Width > _rect.Height) {
            _rect.Width = _rect.Height;
          }
          else {
            _rect.Height = _rect.Width;
          }
          break;
        case Stretch.UniformToFill:
          if (_rect.Width < _rect.Height) {
            _rect.Width = _rect.Height;
          }
          else {
            _rect.Height = _rect.Width;
          }
          break;
      }
      return finalSize;
    }
    protected override void OnRender(DrawingContext drawingContext) {
      Pen pen = new Pen(Stroke, StrokeThickness);
      pen.Freeze();
      drawingContext.DrawRoundedRectangle(Fill, pen, _rect, RadiusX, RadiusY);
    }
    private Size GetNaturalSize() {
      double strokeThickness = StrokeThickness;
      return new Size(strokeThickness, strokeThickness);
    }
  }
}
