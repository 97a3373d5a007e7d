/*
 * Holds one selectable option's display text, which is fixed at construction and has no setter.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
  public class Choice : PropertyChangedNotifier
  {
    public Choice(string displayText)
    {
      DisplayText = displayText;
    }

    public string DisplayText { get; }
  }
}
