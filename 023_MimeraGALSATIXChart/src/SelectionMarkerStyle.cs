using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Represents the selection marker styling properties.
    /// </summary>
    public class SelectionMarkerStyle
    {
        private Brush brush;
        private Pen pen;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionMarkerStyle"/> class.
        /// </summary>
        public SelectionMarkerStyle()
        {
            // The defaults are a box shape, the normal free area type and a slate gray fill with a
            // black outline one unit wide.
            this.MarkerType = SelectionMarkerType.Box;
            this.DecoratorStyle = SelectionMarkerDecoratorStyle.Black;
            this.AreaType = SelectionAreaType.Normal;
            this.Brush = Brushes.SlateGray;
            this.Pen = new Pen(Brushes.Black, 1d);
        }

        /// <summary>
        /// Gets or sets the type of the marker.
        /// </summary>
        /// <value>The type of the marker.</value>
        public SelectionMarkerType MarkerType { get; set; }

        /// <summary>
        /// Gets or sets the marker decorator style.
        /// </summary>
        /// <value>The marker decorator style.</value>
        public SelectionMarkerDecoratorStyle DecoratorStyle { get; set; }

        /// <summary>
        /// Gets or sets the type of the area.
        /// </summary>
        /// <value>The type of the area.</value>
        public SelectionAreaType AreaType { get; set; }

        /// <summary>
        /// Gets or sets the brush.
        /// </summary>
        /// <value>The brush.</value>
        public Brush Brush
        {
            get
            {
                return this.brush;
            }

            set
            {
                // Null is refused here so that geometry builders can rely on a brush always being
                // present.
                if (value == null)
                {
                    LoggerProvider.Logger.Error("Brush should not be null");
                    throw new System.ArgumentNullException("value");
                }
                else
                {
                    this.brush = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the pen.
        /// </summary>
        /// <value>The pen.</value>
        public Pen Pen
        {
            get
            {
                return this.pen;
            }

            set
            {
                // Null is refused here as well, so every marker always has an outline pen.
                if (value == null)
                {
                    LoggerProvider.Logger.Error("Pen should not be null");
                    throw new System.ArgumentNullException("value");
                }
                else
                {
                    this.pen = value;
                }
            }
        }
    }
}
