/*
 * Holds chart interaction and appearance settings on a WPF user control as dependency properties,
 * so XAML, styles, templates and bindings can supply them. Each setting pairs a static
 * registration, which carries its default, with a CLR wrapper that only forwards to GetValue and
 * SetValue. The class stores these values but reads none of them itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Common.JalviRo
{
    public class ChartBase : UserControl
    {
        /// <summary>
        /// Registered with a Thickness of zero on all four sides as its default.
        /// </summary>
        public static readonly DependencyProperty ZoomToFitMarginsInPercentProperty = DependencyProperty.Register(
            "ZoomToFitMarginsInPercent",
            typeof(Thickness),
            typeof(ChartBase),
            new PropertyMetadata(new Thickness(0)));

        /// <summary>
        /// XAML, bindings and styles set this value through SetValue directly and skip the wrapper,
        /// so logic added to this getter or setter would not run for them; the same holds for every
        /// wrapper below.
        /// </summary>
        public Thickness ZoomToFitMarginsInPercent
        {
            // GetValue falls back to the registered default when no local, styled or bound value
            // exists, and the cast cannot fail because registration only admits Thickness values.
            get { return (Thickness) GetValue(ZoomToFitMarginsInPercentProperty); }
            set { SetValue(ZoomToFitMarginsInPercentProperty, value); }
        }

        /// <summary>
        /// DragMode reads as ChartDragMode.Zoom until something sets it.
        /// </summary>
        public static readonly DependencyProperty DragModeProperty = DependencyProperty.Register(
            "DragMode",
            typeof(ChartDragMode),
            typeof(ChartBase),
            new PropertyMetadata(ChartDragMode.Zoom));

        public ChartDragMode DragMode
        {
            get { return (ChartDragMode) GetValue(DragModeProperty); }
            set { SetValue(DragModeProperty, value); }
        }

        /// <summary>
        /// Each default brush is one SolidColorBrush built when the type initializes and shared by
        /// every ChartBase that has not set its own value, so changing that object in place would
        /// reach all of them.
        /// </summary>
        public static readonly DependencyProperty GridLineColorProperty = DependencyProperty.Register(
            "GridLineColor",
            typeof(Brush),
            typeof(ChartBase),
            new PropertyMetadata(new SolidColorBrush(Colors.Black)));

        public Brush GridLineColor
        {
            get { return (Brush)GetValue(GridLineColorProperty); }
            set { SetValue(GridLineColorProperty, value); }
        }

        public static readonly DependencyProperty SelectionColorProperty = DependencyProperty.Register(
            "SelectionColor",
            typeof(Brush),
            typeof(ChartBase),
            new PropertyMetadata(new SolidColorBrush(Colors.Blue)));

        public Brush SelectionColor
        {
            get { return (Brush)GetValue(SelectionColorProperty); }
            set { SetValue(SelectionColorProperty, value); }
        }

        public static readonly DependencyProperty DraggableMouseOverColorProperty = DependencyProperty.Register(
            "DraggableMouseOverColor",
            typeof(Brush),
            typeof(ChartBase),
            new PropertyMetadata(new SolidColorBrush(Colors.Orange)));

        public Brush DraggableMouseOverColor
        {
            get { return (Brush)GetValue(DraggableMouseOverColorProperty); }
            set { SetValue(DraggableMouseOverColorProperty, value); }
        }

        public static readonly DependencyProperty DraggableDraggingColorProperty = DependencyProperty.Register(
            "DraggableDraggingColor",
            typeof(Brush),
            typeof(ChartBase),
            new PropertyMetadata(new SolidColorBrush(Colors.Red)));

        public Brush DraggableDraggingColor
        {
            get { return (Brush)GetValue(DraggableDraggingColorProperty); }
            set { SetValue(DraggableDraggingColorProperty, value); }
        }

        public static readonly DependencyProperty SelectAreaColorProperty = DependencyProperty.Register(
            "SelectAreaColor",
            typeof(Brush),
            typeof(ChartBase),
            new PropertyMetadata(new SolidColorBrush(Colors.Black)));

        public Brush SelectAreaColor
        {
            get { return (Brush)GetValue(SelectAreaColorProperty); }
            set { SetValue(SelectAreaColorProperty, value); }
        }

        /// <summary>
        /// Defaults to black with brush Opacity 0.2, so it renders at 20 percent opacity, while
        /// SelectAreaColor defaults to fully opaque black.
        /// </summary>
        public static readonly DependencyProperty SelectAreaBorderColorProperty = DependencyProperty.Register(
            "SelectAreaBorderColor",
            typeof(Brush),
            typeof(ChartBase),
            new PropertyMetadata(new SolidColorBrush(Colors.Black) { Opacity = 0.2 }));

        public Brush SelectAreaBorderColor
        {
            get { return (Brush)GetValue(SelectAreaBorderColorProperty); }
            set { SetValue(SelectAreaBorderColorProperty, value); }
        }
    }
}
