namespace Mimera.GALSATIX.Chart.Resources
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    ///     This class helps to handle visual
    /// </summary>
    public class VisualFrameworkElement : FrameworkElement
    {
        /// <summary>
        /// The collection is tied to this element so added visuals become its visual children and
        /// take part in rendering and hit testing.
        /// </summary>
        private readonly VisualCollection children;

        /// <summary>
        ///     Initializes a new instance of the <see cref="VisualFrameworkElement"/> class.
        /// </summary>
        public VisualFrameworkElement()
        {
            children = new VisualCollection(this);
        }

        /// <summary>
        ///     Gets the visual child count.
        /// </summary>
        /// <value>
        ///     The number of children in <see cref="VisualCollection"/>
        /// </value>
        protected override int VisualChildrenCount
        {
            get
            {
                return children.Count;
            }
        }

        /// <summary>
        ///     Gets the visual object to child index.
        /// </summary>
        /// <param name="index">
        ///     The index of <see cref="VisualCollection"/>
        /// </param>
        /// <returns>
        ///     The <see cref="Visual"/> object for child index
        /// </returns>
        protected override Visual GetVisualChild(int index)
        {
            // The range check turns a bad index from the framework into a clear argument
            // exception.
            if(index < 0 || index >= children.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return children[index];
        }

        /// <summary>
        ///     Adds the visual.
        /// </summary>
        /// <param name="visual">
        ///     The visual.
        /// </param>
        protected void AddVisual(DrawingVisual visual)
        {
            children.Add(visual);
        }

        internal void AddDrawingVisual(DrawingVisual visual)
        {
            children.Add(visual);
        }

        internal void AddDrawingVisual(List<DrawingVisual> visuals)
        {
            foreach(DrawingVisual drawingVisual in visuals)
            {
                children.Add(drawingVisual);
            }
        }

        /// <summary>
        /// Removes every visual at once, used before the labels are redrawn.
        /// </summary>
        internal void ClearAllDrawingVisual()
        {
            children.Clear();
        }
    }
}
