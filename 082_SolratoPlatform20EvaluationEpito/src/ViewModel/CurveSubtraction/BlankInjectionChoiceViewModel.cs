/*
 * Wraps one blank injection as a selectable choice, exposing the injection and a display name read
 * from its ToString on every access.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.CurveSubtraction
{
  public class BlankInjectionChoiceViewModel : PropertyChangedNotifier
  {
    public InjectionTypeAndIndexAndSubInjectionModel Injection { get; }

    public string DisplayName => GetDisplayName();

    public BlankInjectionChoiceViewModel(InjectionTypeAndIndexAndSubInjectionModel injection)
    {
      Injection = injection;
    }

    private string GetDisplayName()
    {
      return Injection.ToString();
    }
  }
}
