/*
 * Apply and close callbacks for the concentration unit editor.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
	public interface IEditConcentrationUnitsViewModelCallback
	{
		void ConcentrationUnitsEditingApply();

		void ConcentrationUnitsEditingClose();
	}
}
