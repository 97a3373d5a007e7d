using System;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderModel.VariableTable.Gui;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic;

/// <summary>
/// Public for test
/// </summary>
public sealed class SolutionWithControlCellFactory : ICellFactory
{
    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="parameterDescriptor">Parameter descriptor.</param>
    /// <param name="processor">Error processor.</param>
    /// <param name="controlsHandler">IControl handler.</param>
    public SolutionWithControlCellFactory(
        ParameterDescriptor parameterDescriptor,
        ValidationErrorProcessor processor,
        IControlsHandler controlsHandler)
    {
        ParameterDescriptor = parameterDescriptor ?? throw new ArgumentNullException(nameof(parameterDescriptor));
        Processor = processor ?? throw new ArgumentNullException(nameof(processor));
        ControlsHandler = controlsHandler ?? throw new ArgumentNullException(nameof(controlsHandler));
    }

    /// <summary>
    /// Gets the parameter descriptor.
    /// </summary>
    public ParameterDescriptor ParameterDescriptor { get; }

    /// <summary>
    /// Gets the error processor.
    /// </summary>
    public ValidationErrorProcessor Processor { get; }

    /// <summary>
    /// Gets the IControlsHandler.
    /// </summary>
    public IControlsHandler ControlsHandler { get; }

    /// <summary>
    /// Creates a new cell view model.
    /// </summary>
    /// <param name="parameters">Factory parameters.</param>
    /// <returns>The cell view model.</returns>
    public IEnterVariablesCellViewModel CreateCell(CellFactoryParameters parameters)
    {
        // The key type must match the default and parameter type below, or the lookup would not
        // pair with this cell.
        var key = parameters.CreateKey<SolutionAndControl>(ParameterDescriptor);

        var cell = new SolutionWithControlCell(
            parameters.GetParameter(key, new SolutionAndControl((Solution)string.Empty, 0)),
            Processor,
            parameters.GxpState,
            ControlsHandler,
            ParameterDescriptor.IsCurrentlyVariable);

        return parameters.Register(key, cell);
    }
}
