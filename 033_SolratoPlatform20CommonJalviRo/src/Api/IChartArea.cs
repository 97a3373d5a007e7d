using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Common.JalviRo.Api
{
    /// <summary>
    /// Chart area definition
    /// </summary>
    public interface IChartArea
    {
        /// <summary>
        /// The area's height
        /// </summary>
        double Height { get; }

        /// <summary>
        /// The area's width
        /// </summary>
        double Width { get; }

        /// <summary>
        /// Translate from coordinate (model) to screen (pixel) value
        /// </summary>
        Point ToScreen(Point model);

        /// <summary>
        /// Translate from screen (pixel) to coordinate (model) value
        /// </summary>
        Point ToModel(Point screen);
    }
}
