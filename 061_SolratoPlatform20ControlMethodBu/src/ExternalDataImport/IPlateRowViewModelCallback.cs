/*
 * Declares one callback that reports which plate row's selected location changed.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExternalDataImport
{
	public interface IPlateRowViewModelCallback
	{
		void SelectedPlateLocationChanged(PlateRowViewModel plate);
	}
}
