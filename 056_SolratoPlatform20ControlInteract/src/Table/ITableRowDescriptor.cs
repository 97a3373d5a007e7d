/*
 * A table row with a name and a show flag. Its cells are built through an ICellFactory, one per
 * channel.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels.Table
{
	public interface ITableRowDescriptor
	{
		string Name { get; }

		bool ShouldBeShown { get; }

		object CreateCellViewModel(ICellFactory cellFactory, ChannelSelection channel);
	}
}
