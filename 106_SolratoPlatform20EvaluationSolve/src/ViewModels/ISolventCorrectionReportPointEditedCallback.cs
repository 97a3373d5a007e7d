/*
 * Report point callbacks: one edit notification, plus time-before-stop and window checks for both
 * ordinary and baseline report points.
 */
namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels
{
	public interface ISolventCorrectionReportPointEditedCallback
	{
		void SolventCorrectionReportPointEdited();
		bool AreSolventCorrectionReportPointSettingsOK(double timeBeforeStop, int window);
		bool AreBaselineSolventCorrectionReportPointSettingsOK(double timeBeforeStop, int window);
	}
}
