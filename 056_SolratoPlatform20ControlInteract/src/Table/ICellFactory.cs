/*
 * Builds the cell view model for one table row and one channel.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels.Table
{
	public interface ICellFactory
	{
		object CreateCellViewModel<T>(TableRowDescriptor<T> descriptor, ChannelSelection channel);
	}
}
