/*
 * Declares a registry that records each cell view model under a parameter key, with duplicate-key
 * handling left to implementers.
 */
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable
{
	public interface ICellRegistry
	{
		void Register(ParameterKey key, IEnterVariablesCellViewModel cell);
	}
}
