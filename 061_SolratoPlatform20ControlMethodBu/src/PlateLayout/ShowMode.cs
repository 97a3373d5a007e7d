namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout
{
	/// <summary>
	/// Sets the mode of the PlateLayoutViewModel
	/// Trays shows the times that a tray is used
	/// TotalVolume shows the volume for the tray in total
	/// </summary>
	public enum ShowMode
	{
		Trays,
		TotalVolume,
	}
}
