/*
 * Declares one parameterless notice that a concentration unit changed.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
	public interface ICommandTypeWithConcentrationViewModelCallback
	{
		void ConcentrationUnitChanged();
	}
}
