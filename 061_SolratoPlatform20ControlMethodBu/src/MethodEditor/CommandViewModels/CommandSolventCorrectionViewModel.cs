/*
 * Form view model for a solvent correction command. It keeps the comment view model passed in and
 * builds a combo box for the number of solutions per cycle through the context's factory.
 */
using System;
using System.Linq;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.Models;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandViewModels {
  public class CommandSolventCorrectionViewModel : CommandContextViewModel
  {
    public ComboBoxParameterViewModel<int> NumberOfSolutions { get; }
    public ICommandCommentViewModel Comment { get; }

    public CommandSolventCorrectionViewModel(CommandFormContext context, ICommandCommentViewModel commandCommentViewModel)
      : base(context)
    {
      Comment = commandCommentViewModel;
      var commandLevelFactory = context.ViewModelFactory;
      // Enumerable.Range(4, 5) yields the choices 4, 5, 6, 7 and 8. Each selection change makes
      // the context refresh its cycles; the callback does not use the chosen value itself.
      NumberOfSolutions = commandLevelFactory.CreateComboBox<int>(
        ParameterIds.NumberOfSolutionsPerCycle, 
        Enumerable.Range(4,5), 
        (int numberOfSolutions) => { context.RefreshCycles(); });
    }
  }
}
