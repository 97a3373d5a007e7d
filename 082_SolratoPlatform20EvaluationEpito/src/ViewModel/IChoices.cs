/*
 * A set of choices with one selected choice that can be read and set.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
  public interface IChoices 
  {
    IEnumerable<Choice> Choices { get; }
    Choice SelectedChoice { get; set; }
  }
}
