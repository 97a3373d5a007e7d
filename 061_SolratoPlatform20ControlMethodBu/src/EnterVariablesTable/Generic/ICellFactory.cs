/*
 * Declares a factory that turns one parameter object into a variables-table cell view model.
 */
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic
{
	public interface ICellFactory
	{
		IEnterVariablesCellViewModel CreateCell(CellFactoryParameters parameters);
	}
}
