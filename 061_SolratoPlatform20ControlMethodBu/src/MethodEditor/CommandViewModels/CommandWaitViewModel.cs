/*
 * Form view model for a wait command. It keeps the comment view model passed in and builds the
 * waiting time, the custom flow rate switch and the flow rate field through the context's factory.
 */
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.Models;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandViewModels
{
  public sealed class CommandWaitViewModel : CommandContextViewModel
  {
    public NumberWithUnitViewModel WaitingTime { get; }

    public BooleanParameterViewModel UseCustomFlowRate { get; }

    public NumberWithUnitViewModel FlowRate { get; }

    public ICommandCommentViewModel Comment { get; }

    public CommandWaitViewModel(CommandFormContext context, ICommandCommentViewModel commandCommentViewModel)
      : base(context)
    {
      Comment = commandCommentViewModel;
      var commandLevelFactory = context.ViewModelFactory;
      // Both numeric fields are created as integers with fixed unit labels: "s" for the waiting
      // time and "µl/min" for the flow rate.
      WaitingTime = commandLevelFactory.CreateInteger(ParameterIds.WaitTime, "s");
      UseCustomFlowRate = commandLevelFactory.CreateBoolean(ParameterIds.IsFlowRateEnabled, "Set custom flow rate");
      FlowRate = commandLevelFactory.CreateInteger(ParameterIds.FlowRate, "µl/min");
      // Called after both view models exist, since LinkIsEnabled takes the switch and the flow
      // rate field together.
      commandLevelFactory.LinkIsEnabled(UseCustomFlowRate,FlowRate);
    }
  }
}
