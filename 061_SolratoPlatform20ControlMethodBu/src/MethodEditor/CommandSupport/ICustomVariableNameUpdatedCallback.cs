/*
 * Reports a custom variable's rename with its old and new names, or a change to its value type,
 * each with the id.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport
{
	public interface ICustomVariableNameUpdatedCallback
	{
		void NameHasBeenUpdated(CustomVariableViewModel updatedViewModel, int id, string oldName, string newName);

		void ValueTypeHasBeenUpdated(CustomVariableViewModel updatedViewModel, int id, string name);
	}
}
