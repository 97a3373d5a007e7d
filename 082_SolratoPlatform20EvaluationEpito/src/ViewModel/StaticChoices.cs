/*
 * A fixed set of choices keyed by T, kept in a two-way dictionary so a chosen Choice can be mapped
 * back to its key. Picking a different choice passes that key to the callback.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Collections;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
  public sealed class StaticChoices<T> : IChoices
  {
    public StaticChoices(Dictionary<T, Choice> choices, T selected, Action<T> choiceSelected)
    {
      Choices = new TwoWayDictionary<T, Choice>(choices);
      // The initial selection is looked up by key and does not invoke the callback.
      Selected = Choices[selected];
      ChoiceSelected = choiceSelected;
    }

    private TwoWayDictionary<T, Choice> Choices { get; }

    private Action<T> ChoiceSelected { get; }

    IEnumerable<Choice> IChoices.Choices => Choices.AllB;

    private Choice Selected { get; set; }

    public Choice SelectedChoice
    {
      get => Selected;
      set
      {
        // Reassigning the current choice returns early, so the callback is not invoked.
        if(Selected == value)
        {
          return;
        }

        Selected = value;
        // The reverse lookup turns the Choice back into its key before the callback runs.
        var selection = Choices[value];
        ChoiceSelected.Invoke(selection);
      }
    }
  }
}
