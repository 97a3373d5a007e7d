/*
 * A grid column whose header text comes from ColumnMetadata and whose cells come from an
 * ICellFactory. For each row, CellViewModel gathers the row's cycle instance ID (or -1), its
 * channel converted from zero-based to one-based, and whether it is the new-cycle row. These go
 * into CellFactoryParameters together with the shared model, registry and callbacks, and the cell
 * is created from them. The new cell then gets the row's channel-used state and GxP flags.
 * PropertyChanged is forwarded to a module owned by this column.
 */
using System;
using System.ComponentModel;

using Solrato.Platform20.Control.Common.GxP;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.VariableTable;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic
{
    internal class GenericColumn : IEnterVariablesColumn
    {
        /// <summary>
        /// The same fixed limit the integer and double cell factories pass to their cells.
        /// </summary>
        public int MaxTextFieldLength => 50;
        public string CommandName => Metadata.CommandName;
        public string Name => Metadata.Name;
        public string SecondName => Metadata.SecondName;
        public bool IsGroupEnd => Metadata.IsGroupEnd;
        public bool IsReadOnly => Metadata.IsReadOnly;

        private ColumnMetadata Metadata { get; }
        private ICellFactory CellFactory { get; }
        private IParameterModel Model { get; }
        private ICellRegistry CellRegistry { get; }
        private IAssayStepModel AssayStepModel { get; }
        private ICycleAdderCallback CycleAddedCallback { get; }

        private readonly INotifyPropertyChanged _notifyPropertyChangedImplementation;
        /// <summary>
        /// Set once by the constructor and copied into every CellFactoryParameters this column
        /// builds.
        /// </summary>
        private bool _showEditIndication = false;

        public IDynamicDataGridCellViewModel CellViewModel(VariableTableRowViewModel row, bool isGxPLockable, bool isGxPLocked)
        {
            var state = new GxPControlState(isGxPLockable, isGxPLocked);
            // A row without a cycle instance gets cycle -1. Row channel 0 becomes channel 1, which
            // is the only channel for which PerCycleCellFactory builds a real cell.
            var parameters = new CellFactoryParameters(Model, state.Flags, row.CycleInstance?.InstanceId ?? -1, row.Channel + 1, CellRegistry, AssayStepModel, CycleAddedCallback, row.IsCreateNewCycleRow, _showEditIndication);
            var cell = CellFactory.CreateCell(parameters);
            // The used flag goes into the cell's editable state; cells with IsPerCycle set stay
            // editable regardless.
            cell.ChannelUsedChanged(row.IsChannelUsed);
            // Applies the same flags the factory already passed to the cell's constructor.
            cell.GxPStateUpdated(state.Flags);
            return cell;
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add => _notifyPropertyChangedImplementation.PropertyChanged += value;
            remove => _notifyPropertyChangedImplementation.PropertyChanged -= value;
        }
        

        public GenericColumn(ColumnMetadata metadata, ICellFactory cellFactory, IParameterModel model, ICellRegistry cellRegistry, IAssayStepModel assayStepModel, ICycleAdderCallback cycleAddedCallback, bool showEditIndication)
        {
            _showEditIndication = showEditIndication;
            Metadata = metadata;
            CellFactory = cellFactory ?? throw new ArgumentNullException(nameof(cellFactory));
            Model = model ?? throw new ArgumentNullException(nameof(model));
            CellRegistry = cellRegistry ?? throw new ArgumentNullException(nameof(cellRegistry));
            AssayStepModel = assayStepModel ?? throw new ArgumentNullException(nameof(assayStepModel));
            CycleAddedCallback = cycleAddedCallback ?? throw new ArgumentNullException(nameof(cycleAddedCallback));
            _notifyPropertyChangedImplementation = new PropertyChangedModule(this);
        }
    }
}
