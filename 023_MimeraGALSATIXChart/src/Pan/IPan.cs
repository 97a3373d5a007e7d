#region Using directives

using System.Windows;

#endregion

namespace Mimera.GALSATIX.Chart.Pan
{
    /// <summary>
    /// Provides a methods and properites for any Pan implementation.
    /// </summary>
    public interface IPan
    {
        /// <summary>
        /// Last pan start and moved positions; PerformPan receives the same pair as arguments.
        /// </summary>
        Point StartPoint { get; set; }
        Point MovedPoint { get; set; }

        /// <summary>
        /// This method will Pan with the specified Start and Moved Points.
        /// </summary>
        /// <returns>Returns the boolean True meaning the operation happened successfully else false.</returns>
        bool PerformPan(System.Windows.Point startPoint, System.Windows.Point movedPoint);
    }
}
