using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Common.Resources.DragAndDrop;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    /// <summary>
    /// A ViewModel representing a rectangular vial on the Platelayout.
    /// </summary>
    public sealed class RectangleVialViewModel : GenericVialViewModel
    {
        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="vial">Vial to display</param>
        /// <param name="allowModifications">If true, then the plate should support rearrangement</param>
        /// <param name="callback">Drag/drop callback to use when dealing with rearrangements</param>
        internal RectangleVialViewModel(PlateVial vial, bool allowModifications, IVialDragDropCallback callback) : base(vial, allowModifications, callback)
        {
        }

        /// <summary>
        /// Padding is subtracted from each edge, so with a height of 215 the inner line ends sit 50
        /// units from the top and bottom.
        /// </summary>
        private double PaddedHeight => Height - Padding;

        /// <summary>
        /// Y values are negative, which places the cross upward from the origin. The two lines run
        /// corner to corner inside the padded box and form an X.
        /// </summary>
        private System.Windows.Point Line1Point1 => new System.Windows.Point(Padding, -Padding);

        private System.Windows.Point Line1Point2 => new System.Windows.Point(Width - Padding, -PaddedHeight);

        private System.Windows.Point Line2Point1 => new System.Windows.Point(Padding, -PaddedHeight);

        private System.Windows.Point Line2Point2 => new System.Windows.Point(Width - Padding, -Padding);

        /// <summary>
        /// Gets the value
        /// </summary>
        public double L1X1 => Line1Point1.X;

        /// <summary>
        /// Gets the value
        /// </summary>
        public double L1Y1 => Line1Point1.Y;

        /// <summary>
        /// Gets the value
        /// </summary>
        public double L1X2 => Line1Point2.X;

        /// <summary>
        /// Gets the value
        /// </summary>
        public double L1Y2 => Line1Point2.Y;

        /// <summary>
        /// Gets the value
        /// </summary>
        public double L2X1 => Line2Point1.X;

        /// <summary>
        /// Gets the value
        /// </summary>
        public double L2Y1 => Line2Point1.Y;

        /// <summary>
        /// Gets the value
        /// </summary>
        public double L2X2 => Line2Point2.X;

        /// <summary>
        /// Gets the value
        /// </summary>
        public double L2Y2 => Line2Point2.Y;

        private static double Padding = 50d;
    }
}
