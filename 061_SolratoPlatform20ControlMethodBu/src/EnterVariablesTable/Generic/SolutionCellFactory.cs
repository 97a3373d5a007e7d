using System;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderModel.VariableTable.Gui;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic;

/// <summary>
/// Public for test.
/// </summary>
public sealed class SolutionCellFactory : ICellFactory
{
    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="parameterDescriptor">Descriptor.</param>
    /// <param name="processor">Error processor.</param>
    public SolutionCellFactory(
        ParameterDescriptor parameterDescriptor,
        ValidationErrorProcessor processor)
    {
        ParameterDescriptor = parameterDescriptor ?? throw new ArgumentNullException(nameof(parameterDescriptor));
        Processor = processor ?? throw new ArgumentNullException(nameof(processor));
    }

    /// <summary>
    /// Gets the additional parameter descriptor.
    /// </summary>
    public ParameterDescriptor ParameterDescriptor { get; }

    /// <summary>
    /// Gets the error processor.
    /// </summary>
    public ValidationErrorProcessor Processor { get; }

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="parameters">Cell factory parameters.</param>
    /// <returns>The new cell view model.</returns>
    public IEnterVariablesCellViewModel CreateCell(CellFactoryParameters parameters)
    {
        var key = parameters.CreateKey<Solution>(ParameterDescriptor);
        var cell = new SolutionCell(
            parameters.GetParameter(key, (Solution)string.Empty),
            Processor,
            parameters.GxpState,
            ParameterDescriptor.IsCurrentlyVariable);
        return parameters.Register(key, cell);
    }
}
