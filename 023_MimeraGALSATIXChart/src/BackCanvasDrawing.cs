using System;
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Defines the base class for all back canvas drawing
    /// </summary>
    public abstract class BackCanvasDrawing : FrameworkElement
    {
        /// <summary>
        /// This property indicates how the particular back canvas
        /// elements need to be placed in back canvas.
        /// Drawing can be placed in top element or end of the element or
        /// above after certain particular element.
        /// </summary>

        protected abstract internal BackCanvasDrawingLevelLocation GetPlacementLevelLocation
        {
            // Returns where this drawing sits among other back canvas drawings: at the top, at the
            // end, or just after a given element.
            get;
        }

        /// <summary>
        /// Gets or sets visual child collection.
        /// </summary>
        protected VisualCollection Children
        {
            get;
            set;
        }


        /// <summary>
        /// Framework calls this member to check how many child collections
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                return this.Children.Count;
            }
        }
        /// <summary>
        /// Framework calls this member to get visual child wrt to index.
        /// </summary>
        /// <param name="index">Zero based index</param>
        /// <returns>The visual child</returns>
        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= this.Children.Count)
            {
                // WPF walks children by index, so an index outside 0 to Count - 1 throws rather
                // than returning null.
                throw new ArgumentOutOfRangeException("index");
            }

            return this.Children[index];
        }

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="BackCanvasDrawing"> BackCanvasDrawing </see>class.
        /// parameter free constructor.
        /// </summary>
        protected BackCanvasDrawing()
        {
            // The collection is created with this element as parent, so visuals added to it join
            // this element's visual tree.
            this.Children = new VisualCollection(this);
        }

        /// <summary>
        /// Update boundary values [mostly we call in movePass].
        /// </summary>
        protected abstract internal void UpdateBoundaryValue();

        /// <summary>
        /// Add the DrawingVisual to the visual collection for rendering back canvas drawings.
        /// </summary>
        /// <param name="visual">
        /// Input one <see cref="DrawingVisual"> DrawingVisual</see>.
        /// </param>
        protected void AddVisual(DrawingVisual visual)
        {
            // Visuals added here are drawn in the order they were added, later ones above earlier
            // ones.
            this.Children.Add(visual);
        }
    } // end of class BackCanvasDrawing
} // end of namespace Mimera.GALSATIX.Chart
