/*
 * Asks the owner for the least common purpose, exposes a select-all command, and reports
 * acceptance-state visibility changes.
 */
using System.Windows.Input;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public interface IDashboardResultTableViewModelCallback
    {
        KineticsAffinityPurpose LeastCommonPurpose();
        ICommand SelectAllCommand { get; }
        void VisibleAcceptanceStateChanged();
    }
}
