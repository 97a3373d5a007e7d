/*
 * Base for the chart's drawing layers: an element that owns a VisualCollection of drawing visuals
 * built from GroupItems. A change to GroupItems rebuilds the visuals through CreateVisualChildren
 * at the current actual size, and each arrange redraws the existing visuals through
 * UpdateVisualChildren at the final size. A left click hit-tests the layer at the pointer, and the
 * default callback stops at the first hit. FindToolTip returns null unless a subclass overrides
 * it.
 */
using Solrato.Platform20.Evaluation.BinChart.Api;
using Solrato.Platform20.Evaluation.BinChart.Component.DataItems;
using Solrato.Platform20.Evaluation.BinChart.Component.Helpers;
using Solrato.Platform20.Evaluation.BinChart.Component.Renderers;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;

namespace Solrato.Platform20.Evaluation.BinChart.Component.Layers
{
    internal abstract class ChartLayer : FrameworkElement
    {
        public static readonly DependencyProperty GroupItemsProperty = DependencyProperty.Register(
            "GroupItems", typeof(IEnumerable<GroupItem>), typeof(ChartLayer),
            new PropertyMetadata(Enumerable.Empty<GroupItem>(), OnGroupItemsChanged));

        public IEnumerable<GroupItem> GroupItems
        {
            get => (IEnumerable<GroupItem>)GetValue(GroupItemsProperty);
            set => SetValue(GroupItemsProperty, value);
        }

        protected ChartLayer()
        {
            // The VisualCollection parents the visuals to this element, and the count and indexer
            // overrides at the end let WPF render and hit-test them.
            VisualChildren = new VisualCollection(this);
            MouseLeftButtonDown += ChartLayer_MouseLeftButtonDown;
        }

        private void ChartLayer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var mousePosition = e.GetPosition((IInputElement)sender);
            VisualTreeHelper.HitTest(this, null, HitTestCallback, new PointHitTestParameters(mousePosition));
        }

        protected virtual HitTestResultBehavior HitTestCallback(HitTestResult result) => HitTestResultBehavior.Stop;

        protected abstract void CreateVisualChildren(SectorSize sectorSize);
        protected abstract void UpdateVisualChildren(SectorSize sectorSize);

        private static void OnGroupItemsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ChartLayer layer = (ChartLayer)obj;
            layer.OnGroupItemsChanged();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            UpdateVisualChildren(new SectorSize(finalSize));
            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// ActualWidth and ActualHeight may still be zero before the first layout; the next arrange
        /// redraws at the real size.
        /// </summary>
        protected virtual void OnGroupItemsChanged() => CreateVisualChildren(new SectorSize(ActualWidth, ActualHeight));

        public virtual string FindToolTip(Point position) => null;

        protected VisualCollection VisualChildren { get; }
        protected override int VisualChildrenCount => VisualChildren.Count;
        protected override Visual GetVisualChild(int index) => VisualChildren[index];


    }
}
