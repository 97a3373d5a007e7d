/*
 * Builds a numeric cell for a parameter stored as text, choosing from the descriptor's type hint
 * whether negative values and exponents are allowed.
 */
using System;

using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderModel.VariableTable.Gui;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic
{
    public sealed class DoubleCellFactory : ICellFactory
    {
        private ParameterDescriptor ParameterDescriptor { get; }
        private ValidationErrorProcessor ErrorProcessor { get; }

        public DoubleCellFactory(ParameterDescriptor parameterDescriptor, ValidationErrorProcessor errorProcessor)
        {
            ParameterDescriptor = parameterDescriptor ?? throw new ArgumentNullException(nameof(parameterDescriptor));
            ErrorProcessor = errorProcessor ?? throw new ArgumentNullException(nameof(errorProcessor));

            // Only string-typed parameters are accepted, because the cell edits and checks the
            // number as text.
            if (!parameterDescriptor.IsParameterOfType<string>())
                throw new ArgumentException("Expected a parameter of type string.");
        }

        public IEnterVariablesCellViewModel CreateCell(CellFactoryParameters parameters)
        {
            var showEditIndication = parameters.ShowEditIndication;
            var key = ParameterDescriptor.CreateParameterKey<string>(parameters.CycleId, parameters.ChannelNumber);
            // The "" default is used only when the cell is on the new-cycle row.
            var parameter = parameters.GetParameter(key, "");
            // The hint sets both flags. FloatingPointScientificNegative allows negative values and
            // exponents, FloatingPointScientific allows exponents only, and any other hint allows
            // neither. The text limit is 50 characters.
            return parameters.Register(key, new DoubleCellViewModel(parameter, ErrorProcessor, 50, parameters.GxpState, showEditIndication, ParameterDescriptor.Hint == ParameterTypeHint.FloatingPointScientificNegative, ParameterDescriptor.Hint == ParameterTypeHint.FloatingPointScientific || ParameterDescriptor.Hint == ParameterTypeHint.FloatingPointScientificNegative));
        }
    }
}
