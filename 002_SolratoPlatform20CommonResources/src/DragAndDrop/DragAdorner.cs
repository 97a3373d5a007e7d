/*
 * Shows a data object through a DataTemplate as an adorner over an element, offset by a position
 * that callers update during a drag. The constructor adds the adorner to the given layer and turns
 * off hit testing on that layer, so the preview does not take hit tests at the pointer. Update
 * stores a new point and asks the layer to refresh, and Remove takes the adorner back out. The
 * single ContentPresenter is its only visual child, and measure and arrange pass straight through
 * to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Resources.DragAndDrop
{
    public class DragAdorner : Adorner
    {
        private readonly AdornerLayer _adornerLayer;
        private readonly ContentPresenter _contentPresenter;
        private Point _position;

        public DragAdorner(UIElement adornedElement, AdornerLayer adornerLayer, object data, DataTemplate dataTemplate) : base(adornedElement)
        {
            _adornerLayer = adornerLayer ?? throw new ArgumentNullException(nameof(adornerLayer));
            _adornerLayer.IsHitTestVisible = false;

            _contentPresenter = new ContentPresenter
            {
                Content = data,
                ContentTemplate = dataTemplate
            };

            _adornerLayer.Add(this);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            _contentPresenter.Measure(constraint);
            return _contentPresenter.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _contentPresenter.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            return _contentPresenter;
        }

        protected override int VisualChildrenCount => 1;

        /// <summary>
        /// The layer's own transform, when there is one, is applied first and is then shifted by
        /// the stored position, so the content sits at that point relative to the adorned element.
        /// </summary>
        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            var transformGroup = new GeneralTransformGroup();
            var desiredTransform = base.GetDesiredTransform(transform);
            if (!(desiredTransform is null))
            {
                transformGroup.Children.Add(desiredTransform);
            }

            transformGroup.Children.Add(new TranslateTransform(_position.X, _position.Y));

            return transformGroup;
        }

        /// <summary>
        /// Stores the position first, because GetDesiredTransform reads it when the layer updates.
        /// </summary>
        internal void Update(Point position)
        {
            _position = position;
            try
            {
                // An InvalidOperationException from the layer update is swallowed, so a rejected
                // refresh does not escape into the drag event handler.
                _adornerLayer.Update(AdornedElement);
            }
            catch (InvalidOperationException)
            {
            }
        }

        public void Remove()
        {
            _adornerLayer.Remove(this);
        }
    }
}
