/*
 * Presents an IChoices source to a view as an optionally titled list. The choice list and the
 * selected item are read from the source and written straight back to it. The lock flags come from
 * the GxP feature. This class raises no change notifications of its own.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
  public class MultiChoiceListViewModel : PropertyChangedNotifier
  {
    public MultiChoiceListViewModel(string title, IChoices choices, IGxPFeature gxpFeature)
    {
      Title = title;
      Choices = choices;
      GxpFeature = gxpFeature;
    }

    private IChoices Choices { get; }

    private IGxPFeature GxpFeature { get; }

    /// <summary>
    /// False when the title is null or empty.
    /// </summary>
    public bool HasTitle => !string.IsNullOrEmpty(Title);

    public string Title { get; }

    public IEnumerable<Choice> AllChoices => Choices.Choices;

    public Choice SelectedChoice
    {
      get => Choices.SelectedChoice;
      // Writes through to the source. With StaticChoices, picking a different choice invokes its
      // callback.
      set => Choices.SelectedChoice = value;
    }

    public bool IsLockable => GxpFeature.IsLockable;

    public bool IsLocked => GxpFeature.IsLocked;
  }
}
