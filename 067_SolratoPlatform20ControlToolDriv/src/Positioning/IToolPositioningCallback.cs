namespace Solrato.Platform20.Control.ToolDriver.Positioning
{
	/// <summary>
	/// Provides a way to indicate that positioning has changed.
	/// </summary>
	public interface IToolPositioningCallback
	{
		/// <summary>
		/// Indicates to the ToolWizard that positioning changed.
		/// </summary>
		void PositioningChanged();
	}
}
