/*
 * Callback a table row uses to report that its curve inclusion changed.
 */
namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels
{
	public interface ISolventCorrectionTableRowCallback
	{
		void CurveIncludedChanged();
	}
}
