/*
 * Callback contract with stop, pause and continue injection actions, a boolean check for each, and
 * a query for whether the selected cycle is running.
 */
namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    public interface IInjectionControlViewModelCallback
    {
        void StopInjection();

        void PauseInjection();

        void ContinueInjection();

        bool CheckStopInjection();

        bool CheckPauseInjection();

        bool CheckContinueInjection();

        bool SelectedCycleIsRunning();
    }
}
