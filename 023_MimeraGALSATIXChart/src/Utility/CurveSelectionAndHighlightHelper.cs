/*
 * Builds style objects from two pen factories, so highlight and selection look the same across
 * lines, points, labels, bars and position indicators. Each factory call creates a new, unfrozen
 * Pen, so changing the pen of one returned style leaves the others as they are. Fills and label
 * colours use the shared Brushes.Orange and Brushes.Blue, which WPF freezes, so those brushes
 * cannot be changed in place.
 */
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart.Utility
{
    /// <summary>
    /// Gives new default, highlight and selection styles for curves, markers, labels, bars and
    /// position indicators. Highlight is drawn orange and selection blue, both twice as thick as
    /// the default. Every call returns new objects, so callers may change them.
    /// </summary>
    public static class CurveSelectionAndHighlightHelper
    {
        /// <summary>
        /// Orange, 2 units wide. A new Pen on every call, used by the line, point, bar and position
        /// indicator highlight styles.
        /// </summary>
        private static Pen HighlightPen()
        {
            return new Pen(Brushes.Orange, 2);
        }

        /// <summary>
        /// Blue, 2 units wide. A new Pen on every call, used by each selection style.
        /// </summary>
        private static Pen SelectionPen()
        {
            return new Pen(Brushes.Blue, 2);
        }

        /// <summary>
        /// Default styles keep whatever the style class's constructor sets.
        /// </summary>
        public static LineStyle GetDefaultLineStyle()
        {
            return new LineStyle();
        }

        public static LineStyle GetDefaultLineHighlightStyle()
        {
            return new LineStyle { Pen = HighlightPen() };
        }

        public static LineStyle GetDefaultLineSelectionStyle()
        {
            return new LineStyle { Pen = SelectionPen() };
        }

        /// <summary>
        /// visibility defaults to true. Pass false for a style whose Visibility is false, with all
        /// else at its defaults.
        /// </summary>
        public static PointStyle GetDefaultMarkerStyle(bool visibility = true)
        {
            return new PointStyle { Visibility = visibility };
        }

        /// <summary>
        /// Highlighted points are 8 by 8, with an orange outline and fill.
        /// </summary>
        public static PointStyle GetDefaultPointHighlightStyle(bool visibility = true)
        {
            return new PointStyle { Visibility = visibility, Size = new Size(8, 8), Pen = HighlightPen(), Brush = Brushes.Orange };
        }

        public static PointStyle GetDefaultPointSelectionStyle(bool visibility = true)
        {
            return new PointStyle { Visibility = visibility, Size = new Size(8, 8), Pen = SelectionPen(), Brush = Brushes.Blue };
        }

        public static LabelStyle GetDefaultLabelStyle()
        {
            return new LabelStyle();
        }

        /// <summary>
        /// Only the label brush changes. The rest keeps LabelStyle's defaults.
        /// </summary>
        public static LabelStyle GetDefaultLabelHighlightStyle()
        {
            return new LabelStyle { LabelBrush = Brushes.Orange };
        }

        public static LabelStyle GetDefaultLabelSelectionStyle()
        {
            return new LabelStyle { LabelBrush = Brushes.Blue };
        }

        public static BarStyle GetDefaultBarStyle()
        {
            return new BarStyle();
        }

        public static BarStyle GetDefaultBarHighlightStyle()
        {
            return new BarStyle { Pen = HighlightPen(), Brush = Brushes.Orange };
        }

        public static BarStyle GetDefaultBarSelectionStyle()
        {
            return new BarStyle { Pen = SelectionPen(), Brush = Brushes.Blue };
        }

        /// <summary>
        /// Each call returns a new collection object, as built by its constructor.
        /// </summary>
        public static LineStyles GetLineStyle()
        {
            return new LineStyles();
        }

        public static PointStyles GetMarkerStyle()
        {
            return new PointStyles();
        }

        public static BarStyles GetBarStyle()
        {
            return new BarStyles();
        }

        /// <summary>
        /// Position indicators take a plain Pen rather than a style object: black, 1 unit wide, new
        /// on each call.
        /// </summary>
        public static Pen GetDefaultPositionIndicatorStyle()
        {
            return new Pen(Brushes.Black, 1);
        }

        /// <summary>
        /// Uses the shared highlight pen factory, so indicators highlight like curves.
        /// </summary>
        public static Pen GetDefaultPositionIndicatorHighlightStyle()
        {
            return HighlightPen();
        }

        public static Pen GetDefaultPositionIndicatorSelectionStyle()
        {
            return SelectionPen();
        }
    }
}
