/*
 * Declares three parameterless change notices: name, comments and repetition.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
	public interface IStepItemContentViewModelCallback
	{
		void NameChanged();

		void CommentsChanged();

		void RepetitionChanged();
	}
}
