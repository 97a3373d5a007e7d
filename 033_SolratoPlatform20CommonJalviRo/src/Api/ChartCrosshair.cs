/*
 * A freezable settings object for a crosshair: whether it is shown and the point where it sits.
 * Position binds two-way by default, so a moved crosshair writes its new point back to the bound
 * source.
 */
using System.Windows;

namespace Solrato.Platform20.Common.JalviRo.Api
{
    public class ChartCrosshair : Freezable
    {
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register("Visible", typeof(bool), typeof(ChartCrosshair), new PropertyMetadata(false));
        public bool Visible
        {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register("Position", typeof(Point), typeof(ChartCrosshair), new FrameworkPropertyMetadata(new Point(), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public Point Position
        {
            get { return (Point)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        /// <summary>
        /// Freezable needs this factory so that clones and frozen copies are built as
        /// ChartCrosshair instances.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new ChartCrosshair();
        }
    }
}
