/*
 * A WPF control that shows two content elements in a left and a right grid column with a splitter
 * column between them, and can collapse either side. SplitMode chooses which sides are visible.
 * When both are visible, the columns take remembered widths; otherwise the hidden column drops to
 * zero and the visible one takes one star. SplitSize and SplitOffRight give the width of one side
 * while the other side fills the rest. Width changes made to the columns from outside are written
 * back into SplitSize, and _suspendSizeUpdate stops that write-back from re-running the size logic
 * while UpdateColumnSizes assigns widths.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Common.Resources.Components
{
#pragma warning disable CA1823   // Avoid unused private fields

    public partial class VerticalSplitPanel
    {
        #region Dependency Properties

        public static readonly DependencyProperty LeftContentProperty =
            DependencyProperty.Register("LeftContent", typeof(UIElement), typeof(VerticalSplitPanel));

        public static readonly DependencyProperty RightContentProperty =
            DependencyProperty.Register("RightContent", typeof(UIElement), typeof(VerticalSplitPanel));

        /// <summary>
        /// The default mode is built with (true, true). Any change runs SplitModeChanged, which
        /// receives the old mode.
        /// </summary>
        public static readonly DependencyProperty SplitModeProperty =
            DependencyProperty.Register(
                "SplitMode",
                typeof(VerticalSplitMode),
                typeof(VerticalSplitPanel),
                new PropertyMetadata(new VerticalSplitMode(true, true), SplitModeChanged));

        /// <summary>
        /// Defaults to one star. A change here or to SplitOffRight recomputes the remembered widths
        /// through UpdateAfterSplitSizeChange.
        /// </summary>
        public static readonly DependencyProperty SplitSizeProperty =
            DependencyProperty.Register("SplitSize", typeof(GridLength), typeof(VerticalSplitPanel), new PropertyMetadata(OneStar(), OnSplitSettingChanged));

        /// <summary>
        /// When true, SplitSize sizes the right column and the left column takes one star; when
        /// false, it is the other way round.
        /// </summary>
        public static readonly DependencyProperty SplitOffRightProperty =
            DependencyProperty.Register("SplitOffRight", typeof(bool), typeof(VerticalSplitPanel), new PropertyMetadata(false, OnSplitSettingChanged));

        #endregion

        /// <summary>
        /// True only while UpdateColumnSizes assigns widths. Each assignment fires
        /// OnColumnWidthChanged, which sets SplitSize, and this flag makes the resulting
        /// UpdateAfterSplitSizeChange return early instead of overwriting the remembered widths
        /// mid-update.
        /// </summary>
        private bool _suspendSizeUpdate;
        private DependencyPropertyDescriptor? _columnWidthPropertyDescriptor;

        public VerticalSplitPanel()
        {
            InitializeComponent();

            // ColumnDefinition has no width-changed event, so the descriptor subscribes to Width
            // changes on each column separately.
            _columnWidthPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(ColumnDefinition.WidthProperty, typeof(ColumnDefinition));
            _columnWidthPropertyDescriptor.AddValueChanged(LeftColumn, OnColumnWidthChanged);
            _columnWidthPropertyDescriptor.AddValueChanged(RightColumn, OnColumnWidthChanged);

            Unloaded += VerticalSplitPanel_Unloaded;
        }

        /// <summary>
        /// Removes both width subscriptions and clears the descriptor, so a repeated call does
        /// nothing, then detaches this handler itself.
        /// </summary>
        private void VerticalSplitPanel_Unloaded(object? sender, RoutedEventArgs e)
        {
            if (_columnWidthPropertyDescriptor != null)
            {
                _columnWidthPropertyDescriptor.RemoveValueChanged(LeftColumn, OnColumnWidthChanged);
                _columnWidthPropertyDescriptor.RemoveValueChanged(RightColumn, OnColumnWidthChanged);
                _columnWidthPropertyDescriptor = null;
            }
            Unloaded -= VerticalSplitPanel_Unloaded;
        }

        public UIElement LeftContent
        {
            get => (UIElement)GetValue(LeftContentProperty);
            set => SetValue(LeftContentProperty, value);
        }

        public UIElement RightContent
        {
            get => (UIElement)GetValue(RightContentProperty);
            set => SetValue(RightContentProperty, value);
        }

        public VerticalSplitMode SplitMode
        {
            get => (VerticalSplitMode)GetValue(SplitModeProperty);
            set => SetValue(SplitModeProperty, value);
        }

        /// <summary>
        /// Passes the old mode so that the widths in effect before the switch can be saved.
        /// </summary>
        private static void SplitModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = (VerticalSplitPanel)d;
            panel.UpdateAfterSplitModeChanged((VerticalSplitMode)e.OldValue);
        }

        /// <summary>
        /// Widths restored to the two columns whenever both sides are shown. They are set either
        /// from SplitSize or from the live columns when leaving a mode that showed both.
        /// </summary>
        private GridLength MemorizedLeftWidth { get; set; }

        private GridLength MemorizedRightWidth { get; set; }

        public GridLength SplitSize
        {
            get => (GridLength)GetValue(SplitSizeProperty);
            set => SetValue(SplitSizeProperty, value);
        }

        public bool SplitOffRight
        {
            get => (bool)GetValue(SplitOffRightProperty);
            set => SetValue(SplitOffRightProperty, value);
        }

        /// <summary>
        /// Only while both sides show, copies the width of the side SplitSize controls (right if
        /// SplitOffRight, else left) back into SplitSize, so the property follows the columns.
        /// </summary>
        private void OnColumnWidthChanged(object? sender, EventArgs e)
        {
            if (SplitMode.ShowBoth)
            {
                SplitSize = RemoveStar(SplitOffRight ? RightColumn.Width : LeftColumn.Width);
            }
        }

        /// <summary>
        /// A star width above 1 becomes a pixel width with the same number, for example 250* gives
        /// 250 pixels. 1*, pixel and auto widths pass through unchanged.
        /// </summary>
        private static GridLength RemoveStar(GridLength input) =>
            input.IsStar && input.Value > 1 ? new GridLength(input.Value) : input;

        private static void OnSplitSettingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = (VerticalSplitPanel)d;
            panel.UpdateAfterSplitSizeChange();
        }

        private void UpdateAfterSplitSizeChange()
        {
            if (_suspendSizeUpdate)
            {
                return;
            }

            // For example, with SplitOffRight false and SplitSize 200 px, the left column gets 200
            // px and the right column gets 1*.
            MemorizedLeftWidth = SplitOffRight ? OneStar() : SplitSize;
            MemorizedRightWidth = SplitOffRight ? SplitSize : OneStar();

            UpdateColumnSizes();
        }

        private void UpdateAfterSplitModeChanged(VerticalSplitMode oldSplitMode)
        {
            // Live widths are saved only when leaving a mode that showed both sides; otherwise the
            // collapsed 0 and 1* widths would overwrite the saved ones. Going from both sides to
            // left-only and back therefore restores the earlier split.
            if (oldSplitMode.ShowBoth)
            {
                MemorizedLeftWidth = LeftColumn.Width;
                MemorizedRightWidth = RightColumn.Width;
            }

            UpdateColumnSizes();
        }

        private void UpdateColumnSizes()
        {
            _suspendSizeUpdate = true;

            if (SplitMode.ShowBoth)
            {
                LeftColumn.Width = MemorizedLeftWidth;
                // Auto lets the splitter column size to its content while both sides show; in
                // single-side mode the splitter column is set to zero width and the splitter is
                // disabled.
                SplitterColumn.Width = GridLength.Auto;
                Splitter.IsEnabled = true;
                RightColumn.Width = MemorizedRightWidth;
            }
            else
            {
                // A shown side gets one star and a hidden side gets zero, so a mode showing
                // neither side leaves both columns at zero.
                LeftColumn.Width = ColumnWidth(SplitMode.ShowLeft);
                SplitterColumn.Width = new GridLength(0);
                Splitter.IsEnabled = false;
                RightColumn.Width = ColumnWidth(SplitMode.ShowRight);
            }

            _suspendSizeUpdate = false;
        }

        private static GridLength ColumnWidth(bool shown) => shown ? OneStar() : NoWidth();

        private static GridLength NoWidth() => new(0);

        private static GridLength OneStar() => new(1, GridUnitType.Star);
    }
}
