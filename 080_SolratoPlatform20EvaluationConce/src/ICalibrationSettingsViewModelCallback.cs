/*
 * Lets an implementer receive report-point changes and group-update requests, and report whether
 * calibration trends are available.
 */
namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public interface ICalibrationSettingsViewModelCallback
    {
        void SelectedReportPointChanged();

        void UpdateGroups();
        
        bool IsCalibrationTrendsAvailable { get; }
    }
}
