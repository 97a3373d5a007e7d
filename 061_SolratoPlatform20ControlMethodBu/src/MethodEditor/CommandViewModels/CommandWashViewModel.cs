/*
 * Form view model for a wash command. It builds a variable-solution switch linked to a solution
 * selector, plus a running buffer switch whose changes go to the supplied reaction, and it keeps
 * the comment view model. All parameters come from the context's factory.
 */
using System;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.MethodBuilderModel.CommandModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.Models;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandViewModels
{
  public sealed class CommandWashViewModel : CommandContextViewModel
  {
    public BooleanParameterViewModel IsSolutionVariable { get; }
    public SolutionParameterViewModel Solution { get; }
    public BooleanParameterViewModel UseRunningBuffer { get; }
    public ICommandCommentViewModel Comment { get; }

    public CommandWashViewModel(CommandFormContext context, ICommandCommentViewModel commandCommentViewModel, IValueChangeReaction<bool> useRunningBufferCallback)
      : base(context)
    {
      var commandLevelFactory = context.ViewModelFactory;
      var validationRouter = context.ValidationRouter;
      // A null comment view model throws ArgumentNullException before any parameter is created.
      Comment = commandCommentViewModel ?? throw new ArgumentNullException("commandCommentViewModel");

      // The switch is created for the Wash row type and then linked to the solution selector
      // through LinkIsVariable, which needs both view models to exist.
      IsSolutionVariable = commandLevelFactory.CreateBooleanSolution(ParameterIds.IsSolutionVariable, PositionRowType.Wash);
      Solution = commandLevelFactory.CreateSolution(ParameterIds.Solution);
      commandLevelFactory.LinkIsVariable(IsSolutionVariable, Solution);

      UseRunningBuffer = commandLevelFactory.CreateBoolean(ParameterIds.UseRunningBuffer, useRunningBufferCallback);
      // The label is set after creation because this CreateBoolean overload takes the change
      // reaction in place of a label text.
      UseRunningBuffer.Text = "Use running buffer";
      // Registers the running buffer parameter's key with the context's validation router, passing
      // the router itself as the second argument.
      validationRouter.Register(UseRunningBuffer.ParameterKey, validationRouter);
    }
  }
}
