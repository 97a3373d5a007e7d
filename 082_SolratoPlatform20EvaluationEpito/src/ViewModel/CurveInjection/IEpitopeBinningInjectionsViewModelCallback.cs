/*
 * Notifications from the injections view model when the selected primary antibody, secondary
 * antibody or antigen changes; each call receives the value that was selected before.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.CurveInjection
{
  public interface IEpitopeBinningInjectionsViewModelCallback
  {
    void SelectedPrimaryAntibodyChanged(InjectionTypeAndIndexAndSubInjectionModel oldValue);
    void SelectedSecondaryAntibodyChanged(InjectionTypeAndIndexAndSubInjectionModel oldValue);
    void SelectedAntigenChanged(InjectionTypeAndIndexAndSubInjectionModel oldValue);
  }
}
