/*
 * Chooses whether exported data is sorted by channel or by cycle.
 */
namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels.Template
{
	public enum ExportSortByChannelCycle
	{
		SortByChannel,
		SortByCycle
	}
}
