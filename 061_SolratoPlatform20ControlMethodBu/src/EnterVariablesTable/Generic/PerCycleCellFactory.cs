/*
 * Wraps another factory so a per-cycle value appears once per row. Channel 1 gets the inner
 * factory's cell keyed with channel -1, every other channel gets the shared empty cell, and both
 * are marked as per-cycle.
 */
using System;

using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic
{
    public sealed class PerCycleCellFactory : ICellFactory
    {
        public PerCycleCellFactory(ICellFactory factory)
        {
            Factory = factory ?? throw new ArgumentNullException(nameof(factory));
        }

        private ICellFactory Factory { get; }

        public IEnterVariablesCellViewModel CreateCell(CellFactoryParameters parameters)
        {
            IEnterVariablesCellViewModel viewModel;
            if (parameters.ChannelNumber == 1)
            {
                viewModel = Factory.CreateCell(parameters.WithChannelNumber(-1));
            }
            else
            {
                viewModel = EmptyCellViewModel.Instance;
            }
            // On BaseCellViewModel cells this keeps IsEditable true. For the empty cell it sets
            // the flag on the shared EmptyCellViewModel.Instance.
            viewModel.IsPerCycle = true;
            return viewModel;
        }
    }
}
