/*
 * Abstract base for command form view models. It keeps one CommandFormContext for command data and
 * refresh calls, and a second context that supplies the positioning group and command color; the
 * two may be the same object. Its public refresh methods forward to the context, so a caller can
 * update the color, flow paths, concentration units, custom variables or everything at once.
 * Disposal releases the context's custom variables once.
 */
using System;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;
using Solrato.Platform20.Control.MethodBuilderPresentation.Models;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport {
  public abstract class CommandContextViewModel : PropertyChangedNotifier, ICommandForm
  {
    private bool _isDisposed;

    /// <summary>
    /// Passes the same context for both roles, so color and positioning group come from the context
    /// that holds the command data.
    /// </summary>
    protected CommandContextViewModel(CommandFormContext context)
      : this(context, context)
    {
    }

    /// <summary>
    /// Both contexts are required; a null for either throws ArgumentNullException.
    /// </summary>
    protected CommandContextViewModel(CommandFormContext context, CommandFormContext colorContext)
    {
      Context = context ?? throw new ArgumentNullException("context");
      ColorContext = colorContext ?? throw new ArgumentNullException("colorContext");
    }

    private CommandFormContext Context { get; }
    private CommandFormContext ColorContext { get; }
    public Guid CommandId => Context.Identifier.Command;
    public IPositioningGroupModel PositioningGroup => ColorContext.PositioningGroup;
    public WellColor CommandColor => ColorContext.CommandColor;

    /// <summary>
    /// The empty accessors discard every subscription, so a handler added here is never called.
    /// </summary>
    public event EventHandler OnControlSampleTypeSelected
    {
      add { }
      remove { }
    }

    /// <summary>
    /// Pushes the color from the color context to the flow path command view model, then raises
    /// CommandColor so bound views read it again.
    /// </summary>
    public void RefreshCommandColor()
    {
      Context.FlowPathCommandViewModel.RefreshCommandColor(CommandColor);
      RaisePropertyChanged("CommandColor");
    }

    public void RefreshFlowPath(FlowPathProvider flowPathProvider)
    {
      Context.RefreshFlowPaths(flowPathProvider);
    }

    public void UpdateConcentrationUnit()
    {
      Context.RefreshConcentrationUnits();
    }

    /// <summary>
    /// Refreshes the color before asking the context to refresh everything else.
    /// </summary>
    public void UpdateControls()
    {
      RefreshCommandColor();
      Context.RefreshAll();
    }
    
    public void UpdateCustomVariables()
    {
      Context.CustomVariables.UpdateCustomVariables();
    }

    #region Window size
    private int CommandColumn1WidthValue => 405;
    private int CommandColumn2WidthValue => 350;
    private int CommandColumn3WidthValue => 350;
    /// <summary>
    /// Worked numbers: the To3 sum is 405 + 20 + 350 = 775, and the To4 sum adds 20 + 350 more,
    /// giving 1145.
    /// </summary>
    private int CommandColumnSumTo3WidthValue => CommandColumn1WidthValue + 20 + CommandColumn2WidthValue;
    private int CommandColumnSumTo4WidthValue => CommandColumn1WidthValue + 20 + CommandColumn2WidthValue + 20 + CommandColumn3WidthValue;

    public string CommandColumn1Width => CommandColumn1WidthValue.ToString();
    public string CommandColumn2Width => CommandColumn2WidthValue.ToString();
    public string CommandColumn3Width => CommandColumn3WidthValue.ToString();
    public string CommandColumnTo3SumWidth => CommandColumnSumTo3WidthValue.ToString();
    public string CommandColumnTo4SumWidth => CommandColumnSumTo4WidthValue.ToString();
    #endregion
    #region IDisposable

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The flag turns repeated calls into no-ops, so the context's custom variables are disposed at
    /// most once per instance.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (_isDisposed)
      {
        return;
      }

      Context.CustomVariables.Dispose();
      _isDisposed = true;
    }

    #endregion
  }
}
