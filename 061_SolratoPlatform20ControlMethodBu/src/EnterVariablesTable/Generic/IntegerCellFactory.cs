/*
 * Builds whole-number cells for parameters stored as text. It makes a key for the cell's cycle and
 * channel, gets the parameter (with a "" default on the new-cycle row), wraps it in a
 * GenericIntegerCellViewModel with a 50-character limit and registers it.
 */
using System;

using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderModel.VariableTable.Gui;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic
{
    public sealed class IntegerCellFactory : ICellFactory
    {
        private ParameterDescriptor ParameterDescriptor { get; }
        private ValidationErrorProcessor ErrorProcessor { get; }

        public IntegerCellFactory(ParameterDescriptor parameterDescriptor, ValidationErrorProcessor errorProcessor)
        {
            ParameterDescriptor = parameterDescriptor ?? throw new ArgumentNullException(nameof(parameterDescriptor));
            ErrorProcessor = errorProcessor ?? throw new ArgumentNullException(nameof(errorProcessor));

            // Only string-typed parameters are accepted, since the integer is checked as text.
            if (!parameterDescriptor.IsParameterOfType<string>())
                throw new ArgumentException("Expected a parameter of type string.");
        }

        public IEnterVariablesCellViewModel CreateCell(CellFactoryParameters parameters)
        {
            var showEditIndication = parameters.ShowEditIndication;
            var key = ParameterDescriptor.CreateParameterKey<string>(parameters.CycleId, parameters.ChannelNumber);
            var parameter = parameters.GetParameter(key, "");
            // Register returns the same view model, so the new cell is both registered and
            // returned.
            return parameters.Register(key, new GenericIntegerCellViewModel(parameter, ErrorProcessor, 50, parameters.GxpState, showEditIndication));
        }
    }
}
