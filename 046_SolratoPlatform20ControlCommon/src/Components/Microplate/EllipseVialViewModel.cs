using System;
using System.Windows;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    /// <summary>
    /// A viewmodel representing a circular vial
    /// </summary>
    public sealed class EllipseVialViewModel : GenericVialViewModel
    {
        internal EllipseVialViewModel(PlateVial vial, bool allowModifications, IVialDragDropCallback callback) : base(vial, allowModifications, callback)
        {
        }

        private Point FromRotation(double rads)
        {
            // The padding shrinks both axes before halving, so a 215-wide well gives a semi-axis
            // of (215 - 25) / 2 = 95.
            double a = Width - Padding; //major axis (x)
            double b = Height - Padding; //minor axis (y)

            //https://math.stackexchange.com/questions/555079/equation-of-the-line-tangent-to-an-ellipse#comment1130335_1272237
            double t = Math.Tan(rads);
            double denominator = t * t;
            double numerator1 = a * a / 4;
            double numerator2 = b * b / 4;
            double numerator3 = a * b / 4;
            double x = numerator3 / Math.Sqrt(numerator2 + numerator1 * denominator);
            double y = numerator3 / Math.Sqrt(numerator1 + numerator2 / denominator);

            // The square roots always come out positive, so the quadrant sets the signs. Between
            // π/2 and 3π/2 the point lies left of centre.
            if (Math.PI / 2 < rads && rads < 3 * Math.PI / 2)
            {
                x = -x;
            }

            // Angles below π are in the upper half. Y is negated because screen Y grows downward.
            if (rads < Math.PI)
            {
                y = -y;
            }
            // The shift moves the point from the ellipse centre into the well's frame. Y is offset
            // by minus half the height, matching the negative Y convention used by the rectangle
            // view model.
            return new Point(x + Width / 2, y - Height / 2);
        }

        /// <summary>
        /// Opposite diagonal angles join to form the two strokes of an X inside the ellipse.
        /// </summary>
        private Point Line1Point1 => FromRotation(5 * Math.PI / 4);

        private Point Line1Point2 => FromRotation(Math.PI / 4); //^to here

        private Point Line2Point1 => FromRotation(3 * Math.PI / 4);

        private Point Line2Point2 => FromRotation(7 * Math.PI / 4); //slash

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

        private static double Padding = 25d;
    }
}
