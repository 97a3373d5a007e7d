/*
 * Builds the view model for one table cell, which is one parameter on one channel, and picks the
 * parameter kind from the descriptor's type argument T. For each supported kind it scopes the
 * models factory to the row's inject row and the channel number. It then creates the parameter
 * model from the descriptor's parameter id, wraps it in the matching parameter view model and
 * returns that inside a ParameterCellViewModel. Any T other than the five handled model types ends
 * in an ArgumentOutOfRangeException.
 */
using System;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels.Table;
using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    public sealed class ParameterCellFactory : ICellFactory
    {
        private readonly ParameterModelsFactory _parameterModelsFactory;
        private readonly ParameterViewModelsFactory _parameterViewModelsFactory;

        public ParameterCellFactory(ParameterModelsFactory parameterModelsFactory, ParameterViewModelsFactory parameterViewModelsFactory)
        {
            _parameterModelsFactory = parameterModelsFactory;
            _parameterViewModelsFactory = parameterViewModelsFactory;
        }

        public object CreateCellViewModel<T>(TableRowDescriptor<T> descriptor, ChannelSelection channel)
        {
            var channelNumber = channel.ChannelNumber;
            var type = typeof(T);
            // The scoped models factory is requested before T is checked, so it is requested even
            // when T turns out to be unsupported.
            var parameterModelsFactory = _parameterModelsFactory.ForInjectAndChannel(descriptor.InjectRow, channelNumber);

            if (type == typeof(StringParameterModel))
            {
                var parameterModel = parameterModelsFactory.CreateStringParameter(descriptor.ParameterId);
                var viewModel = _parameterViewModelsFactory.CreateStringParameter(parameterModel);
                // Cells of a channel that is not in use are still built but shown disabled, and
                // every branch below does the same.
                viewModel.IsEnabled = channel.IsChannelUsed;
                return new ParameterCellViewModel(viewModel);
            }

            if (type == typeof(IntegerParameterModel))
            {
                var parameterModel = parameterModelsFactory.CreateIntegerParameter(descriptor.ParameterId);
                var viewModel = _parameterViewModelsFactory.CreateIntegerParameter(parameterModel);
                viewModel.IsEnabled = channel.IsChannelUsed;
                return new ParameterCellViewModel(viewModel);
            }

            if (type == typeof(DoubleParameterModel))
            {
                var parameterModel = parameterModelsFactory.CreateDoubleParameter(descriptor.ParameterId);
                var viewModel = _parameterViewModelsFactory.CreateDoubleParameter(parameterModel);
                viewModel.IsEnabled = channel.IsChannelUsed;
                // Only double cells read the number hint: exponent input is allowed just for
                // AllowScientific, so None leaves it off.
                viewModel.IsExponentAllowed = descriptor.NumberHint == NumberRowHint.AllowScientific;

                return new ParameterCellViewModel(viewModel);
            }

            if (type == typeof(SolutionParameterModel))
            {
                var parameterModel = parameterModelsFactory.CreateSolutionParameterAllowingEmpty(descriptor.ParameterId);
                var viewModel = _parameterViewModelsFactory.CreateSolutionParameter(parameterModel);
                viewModel.IsEnabled = channel.IsChannelUsed;
                return new ParameterCellViewModel(viewModel);
            }

            if (type == typeof(SolutionAndControlParameterModel))
            {
                var parameterModel = parameterModelsFactory.CreateSolutionAndControlParameterAllowingEmpty(descriptor.ParameterId);
                var viewModel = _parameterViewModelsFactory.CreateSolutionAndControlParameter(parameterModel);
                viewModel.IsEnabled = channel.IsChannelUsed;
                return new ParameterCellViewModel(viewModel);
            }

            // Reached when T is none of the five parameter model types; the descriptor is named as
            // the bad argument because its type argument chose no branch.
            throw new ArgumentOutOfRangeException(nameof(descriptor));
        }
    }
}
