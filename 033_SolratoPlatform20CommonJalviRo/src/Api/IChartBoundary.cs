using System.ComponentModel;
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Api
{
    public interface IChartBoundary : INotifyPropertyChanged
	{
		/// <summary>
		/// Gets the color of the line.
		/// </summary>
		/// <value>The color.</value>
		Brush Color { get; }

		/// <summary>
		/// Gets a value indicating whether the line is horizontal or vertical.
		/// </summary>
		/// <value>
		///   <c>true</c> if horizontal; otherwise, <c>false</c>.
		/// </value>
		bool Horizontal { get; }

		/// <summary>
		/// Gets or sets the value, in x or y, of the a horizontal and vertical line, respectively.
		/// </summary>
		/// <value>The position.</value>
		double Position { get; set; }

		bool IsMouseDragEnabled { get; }

		string Tooltip { get; }

		bool Visible { get; }

		/// <summary>
		/// Notification hook that the chart calls after Position changes, for example during a
		/// drag.
		/// </summary>
		void PositionUpdated();

        /// <summary>
        /// Extra settable value exposed alongside Position, not otherwise documented.
        /// </summary>
        double DummyPositionForUpdate { get; set; }

		ChartCurveShape Shape { get; }
	}
}
