/*
 * Creates string-valued cells for one parameter column. The constructor rejects descriptors that
 * are not of type string. CreateCell builds the parameter key from the cycle and channel, fetches
 * the parameter with an empty-string default, and registers a StringCellViewModel under that key.
 */
using System;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderModel.VariableTable.Gui;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic
{
    public sealed class StringCellFactory : ICellFactory
    {
        public StringCellFactory(ParameterDescriptor parameterDescriptor, ValidationErrorProcessor errorProcessor)
        {
            ParameterDescriptor = parameterDescriptor ?? throw new ArgumentNullException(nameof(parameterDescriptor));
            ErrorProcessor = errorProcessor ?? throw new ArgumentNullException(nameof(errorProcessor));
            if (!parameterDescriptor.IsParameterOfType<string>())
            {
                throw new ArgumentException("Expected a parameter of type string.");
            }
        }

        private ParameterDescriptor ParameterDescriptor { get; }

        private ValidationErrorProcessor ErrorProcessor { get; }

        public IEnterVariablesCellViewModel CreateCell(CellFactoryParameters parameters)
        {
            var showEditIndication = parameters.ShowEditIndication;
            var key = ParameterDescriptor.CreateParameterKey<string>(parameters.CycleId, parameters.ChannelNumber);
            var parameter = parameters.GetParameter<string>(key, "");
            // Text is limited to 50 characters, and the copy validator accepts every string; the
            // cell returned is whatever Register hands back for this key.
            return parameters.Register(key, new StringCellViewModel(parameter, ErrorProcessor, 50,
                parameters.GxpState, x => true, showEditIndication));
        }
    }
}
