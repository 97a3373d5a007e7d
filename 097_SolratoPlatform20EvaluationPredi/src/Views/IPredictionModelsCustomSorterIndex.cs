/*
 * Exposes a row's position; version rows supply their index on the page.
 */
namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.Views
{
	internal interface IPredictionModelsCustomSorterIndex
	{
		int Index { get; }
	}
}
