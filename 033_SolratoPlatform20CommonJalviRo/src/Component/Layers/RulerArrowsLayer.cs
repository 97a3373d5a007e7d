/*
 * Chart layer that shows or hides one ruler-arrows drawing visual as its visual child, driven by
 * the Visible dependency property. Setting Visible adds that visual to the layer's visual
 * collection or removes it. Both that change and any change of Position request a new arrange
 * pass. Position binds two-way by default, so a bound source receives values set on the layer. A
 * static helper returns an application-wide resource cast to a solid brush.
 */
#region usings

using System;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Component.Shapes;
using System.Windows.Controls;

#endregion

namespace Solrato.Platform20.Common.JalviRo.Component.Layers
{
  internal class RulerArrowsLayer : TwoAxisChartLayer
  {
    /// <summary>
    /// Registered with this class as owner type.
    /// </summary>
    public static readonly DependencyProperty MouseOverThicknessProperty = DependencyProperty.Register(
      "MouseOverThickness", typeof(double), typeof(RulerArrowsLayer), new PropertyMetadata(1d));

    /// <summary>
    /// The default black brush is one instance shared by every layer that does not set its own
    /// MouseOverColor.
    /// </summary>
    public static readonly DependencyProperty MouseOverColorProperty = DependencyProperty.Register(
      "MouseOverColor", typeof(Brush), typeof(RulerArrowsLayer),
      new PropertyMetadata(new SolidColorBrush(Colors.Black)));

    /// <summary>
    /// Visible and Position are registered with this class as owner type.
    /// </summary>
    public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register(
    "Visible", typeof(bool), typeof(RulerArrowsLayer), new PropertyMetadata(false, OnVisibleChanged));

    /// <summary>
    /// Defaults to (0,0). Every change runs OnPositionChanged, and a binding writes values set here
    /// back to its source.
    /// </summary>
    public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(
        "Position", typeof(Point), typeof(RulerArrowsLayer),
        new FrameworkPropertyMetadata(new Point(), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPositionChanged)); 
    
    /// <summary>
    /// Holds the arrows visual while it is attached, so VisualChildrenCount follows it.
    /// </summary>
    private readonly VisualCollection _visualChildren;
    /// <summary>
    /// This is zero while Visible is false and one while it is true, because the arrows visual is
    /// the only child ever added.
    /// </summary>
    protected override int VisualChildrenCount { get { return _visualChildren.Count; } }

    /// <summary>
    /// Has no range check of its own; it relies on WPF asking only for indexes below
    /// VisualChildrenCount.
    /// </summary>
    protected override Visual GetVisualChild(int index)
    {
      return _visualChildren[index];
    }


    public double MouseOverThickness
    {
      get { return (double)GetValue(MouseOverThicknessProperty); }
      set { SetValue(MouseOverThicknessProperty, value); }
    }

    public Brush MouseOverColor
    {
      get { return (Brush)GetValue(MouseOverColorProperty); }
      set { SetValue(MouseOverColorProperty, value); }
    }

    /// <summary>
    /// Created once in the constructor; the same instance is re-added each time Visible becomes
    /// true.
    /// </summary>
    private readonly RulerArrowsVisual _referenceLineVisual;
    private readonly string RightArrowGeometry;
    private readonly string LeftArrowGeometry;

    public bool Visible
    {
      get { return (bool)GetValue(VisibleProperty); }
      set { SetValue(VisibleProperty, value); }
    }

    public Point Position
    {
      get { return (Point)GetValue(PositionProperty); }
      set { SetValue(PositionProperty, value); }
    }

    /// <summary>
    /// Only requests a new arrange pass; nothing is drawn here.
    /// </summary>
    private static void OnPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var hairCrossLayer = ((RulerArrowsLayer)d);
      hairCrossLayer.InvalidateArrange();
    }

    private static void OnVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((RulerArrowsLayer)d).VisibilityChanged();
    }

    /// <summary>
    /// WPF raises the change callback only when the value really changes. Starting from the default
    /// false, Add and Remove therefore alternate, and the visual is never added twice.
    /// </summary>
    private void VisibilityChanged()
    {
      if (Visible)
      {
        _visualChildren.Add(_referenceLineVisual);
      }
      else
      {
        _visualChildren.Remove(_referenceLineVisual);
      }
      InvalidateArrange();
    }

    /// <summary>
    /// Passing this as the collection's parent makes added visuals children of the layer. The
    /// arrows visual is not added here because Visible starts false.
    /// </summary>
    public RulerArrowsLayer()
    {
      _visualChildren = new VisualCollection(this);
      _referenceLineVisual = new RulerArrowsVisual();
    }

    /// <summary>
    /// TryFindResource gives null for a missing key, and the cast passes that null through. A
    /// resource of another type throws an InvalidCastException, which propagates unchanged.
    /// </summary>
    public static SolidColorBrush GetBrush(string name)
    {
      try
      {
        return (SolidColorBrush)Application.Current.TryFindResource(name);
      }
      catch (Exception)
      {
        throw;
      }
    }
  }

  /// <summary>
  /// DrawingVisual that also carries a settable geometry group.
  /// </summary>
  internal class RulerArrowsVisual : DrawingVisual
  {
    public GeometryGroup Geometry { get; set; }
  }
}
