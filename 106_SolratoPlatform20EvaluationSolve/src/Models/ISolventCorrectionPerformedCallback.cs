/*
 * Hook that is called when solvent correction has been performed.
 */
namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models
{
	public interface ISolventCorrectionPerformedCallback
	{
		void SolventCorrectionPerformed();
	}
}
