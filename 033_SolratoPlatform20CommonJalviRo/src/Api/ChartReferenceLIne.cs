/*
 * A freezable description of a reference line: whether it is visible, an optional curve it
 * follows, and its position as a point. Position binds two-way by default, so a bound source
 * receives the point whenever the line is moved.
 */
using System.Windows;

namespace Solrato.Platform20.Common.JalviRo.Api
{
    /// <summary>
    /// Define a reference line.
    /// </summary>
    public class ChartReferenceLine : Freezable
    {
        /// <summary>
        /// Visible ?
        /// </summary>
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register("Visible", typeof(bool), typeof(ChartReferenceLine), new PropertyMetadata(false));
        public bool Visible
        {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        /// <summary>
        /// Null by default, meaning no curve is set. Any IChartCurve implementation can be
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty CurveToFollowProperty = DependencyProperty.Register("CurveToFollow", typeof(IChartCurve), typeof(ChartReferenceLine), new PropertyMetadata(null));
        public IChartCurve CurveToFollow
        {
            get { return (IChartCurve)GetValue(CurveToFollowProperty); }
            set { SetValue(CurveToFollowProperty, value); }
        }

        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register("Position", typeof(Point), typeof(ChartReferenceLine), new FrameworkPropertyMetadata(new Point(), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public Point Position
        {
            get { return (Point)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        /// <summary>
        /// Freezable needs this factory so that clones and frozen copies are ChartReferenceLine
        /// instances carrying these properties.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new ChartReferenceLine();
        }
    }
}
