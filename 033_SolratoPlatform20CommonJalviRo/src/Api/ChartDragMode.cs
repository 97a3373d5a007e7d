namespace Solrato.Platform20.Common.JalviRo.Api
{
	/// <summary>
	/// What a click-and-drag in the plot area does.
	/// </summary>
	public enum ChartDragMode
	{
        /// <summary>
        /// Dragging disabled.
        /// </summary>
        None,
        /// <summary>
        /// Zoom mode on clicking and dragging
        /// </summary>
		Zoom,
        /// <summary>
        /// Pan mode on clicking and dragging
        /// </summary>
		Pan,
        /// <summary>
        /// Draw a rectangle to define a selected area.
        /// </summary>
		AreaSelect
	}
}
