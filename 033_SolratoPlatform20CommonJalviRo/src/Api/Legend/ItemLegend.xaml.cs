/*
 * Code-behind for a legend control that exposes its items, orientation, title and title visibility
 * as dependency properties for its markup to use. By default, Orientation is Vertical and the
 * title is visible with no text.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Common.JalviRo.Api.Legend
{
    /// <summary>
    /// Interaction logic for ItemLegend.xaml
    /// </summary>
    public partial class ItemLegend : UserControl
    {
        /// <summary>
        /// Each ItemLegend is given its own list in its constructor, so items added to one
        /// legend do not appear in another.
        /// </summary>
        public static readonly DependencyProperty LegendItemsProperty = DependencyProperty.Register("LegendItems", typeof(IList<ILegendItem>), typeof(ItemLegend), new PropertyMetadata(new List<ILegendItem>()));

        /// <summary>
        /// Returns the stored list itself, so callers add items to it directly. With the default
        /// List, adding items raises no change notification.
        /// </summary>
        public IList<ILegendItem> LegendItems
        {
            get
            {
                return (IList<ILegendItem>)GetValue(LegendItemsProperty);
            }
            set
            {
                SetValue(LegendItemsProperty, value);
            }
        }

        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(ItemLegend), new PropertyMetadata(Orientation.Vertical));

        public Orientation Orientation
        {
            get
            {
                return (Orientation)GetValue(OrientationProperty);
            }
            set
            {
                SetValue(OrientationProperty, value);
            }
        }

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ItemLegend), new PropertyMetadata(null));

        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        public static readonly DependencyProperty TitleVisibilityProperty = DependencyProperty.Register("TitleVisibility", typeof(Visibility), typeof(ItemLegend), new PropertyMetadata(Visibility.Visible));

        public Visibility TitleVisibility
        {
            get
            {
                return (Visibility)GetValue(TitleVisibilityProperty);
            }
            set
            {
                SetValue(TitleVisibilityProperty, value);
            }
        }

        /// <summary>
        /// SetCurrentValue installs the per-instance list without making it a local value, so a
        /// value or binding set later still takes precedence. It runs before InitializeComponent,
        /// so values applied by the markup replace it rather than being overwritten by it.
        /// </summary>
        public ItemLegend()
        {
            SetCurrentValue(LegendItemsProperty, new List<ILegendItem>());
            InitializeComponent();
        }
    }
}
