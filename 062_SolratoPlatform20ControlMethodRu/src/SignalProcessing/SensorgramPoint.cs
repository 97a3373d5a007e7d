/*
 * A single sensorgram sample holds X, which the time aligner sets in seconds, along with Y, the
 * warning flags and how the value was obtained. The double-x constructors narrow X to float, and
 * the three-argument constructor marks the point Interpolated.
 */
namespace Solrato.Platform20.Control.MethodRun.SignalProcessing
{
    internal class SensorgramPoint
    {
        public float X;
        public double Y;
        /// <summary>
        /// When the time aligner interpolates between two samples, it combines their flags with
        /// bitwise OR.
        /// </summary>
        public int DipWarning;
        public Interpolation Interpolation;

        public SensorgramPoint(float x, double y, int dipWarning, Interpolation interpolation)
        {
            this.X = x;
            this.Y = y;
            this.DipWarning = dipWarning;
            this.Interpolation = interpolation;
        }
        public SensorgramPoint(double x, double y, int dipWarning)
            : this((float)x, y, dipWarning, Interpolation.Interpolated)
        { }
        public SensorgramPoint(double x, double y, int dipWarning, Interpolation interpolation)
            : this((float)x, y, dipWarning, interpolation)
        { }
    }
}
