/*
 * Models the flow-path choice of a method command: which instrument flow paths can be picked,
 * which one is picked, and one colored indicator per flow cell showing whether it belongs to the
 * picked path. CreateFlowPathModels turns the FlowPathProvider's paths into selection options,
 * drops the ones the model lists as unusable, and preselects the option matching the model's
 * current cell order. RefreshFlowPath and Refresh swap the provider and rebuild. Setting
 * SelectedFlowPath writes the cell order back to the IFlowPathModel, updates the indicators and
 * notifies the callback. Change notifications go through a PropertyChangedModule, and the public
 * PropertyChanged event forwards to it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
    public class FlowPathCommandViewModel : ICommandFlowPathIndicatorViewModelsProvider, INotifyPropertyChanged, IRefreshable<FlowPathProvider>
    {
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { PropertyChanger.PropertyChanged += value; }
            remove { PropertyChanger.PropertyChanged -= value; }
        }

        private IFlowPathCommandViewModelCallback Callback { get; }
        public IFlowPathModel FlowPath { get; }

        public bool IsFixedFlowPathValue { get { return FlowPath.IsFixedFlowPathValue; } }
        public bool IsFixedFlankingFlowPathValue { get { return FlowPath.IsFixedFlankingFlowPathValue; } }

        public List<FlowPathSelectionViewModel> FlowPathSelectionViewModels { get; private set; }
        public List<CommandFlowPathIndicatorViewModel> CommandFlowPathIndicatorViewModels { get; set; }

        private PropertyChangedModule PropertyChanger { get; }
        public FlowPathProvider FlowPathProvider { get; private set; }

        private readonly PropertyChangeProperty<FlowPathSelectionViewModel> _selectedFlowPath;
        public FlowPathSelectionViewModel SelectedFlowPath
        {
            get { return _selectedFlowPath.Value; }
            set
            {
                _selectedFlowPath.Value = value;
                // The indicators are reset each time: all are cleared, then the cells of the new
                // path are set. The list must already exist, so RefreshCommandColor has to run
                // before any selection, including the one made by CreateFlowPathModels.
                foreach (var commandFlowPathIndicatorViewModel in CommandFlowPathIndicatorViewModels)
                {
                    commandFlowPathIndicatorViewModel.IsFlowPathSelected = false;
                }

                // A null selection, or one without a value, clears the model's cells through an
                // empty sequence.
                FlowPath.AssignFlowCellsInOrder(SelectedFlowPath?.FlowPathValue?.FlowCellsInOrder ?? Enumerable.Empty<int>());
                foreach (var flowcellInUsedFlowPath in FlowPath.FlowCellsInOrder)
                {
                    // Flow cells are numbered from 1 while indicators are indexed from 0, so cell
                    // 3 maps to index 2; numbers below 1 are skipped.
                    var index = flowcellInUsedFlowPath - 1;
                    if (index >= 0)
                    {
                        CommandFlowPathIndicatorViewModels[index].IsFlowPathSelected = true;
                    }
                }

                Callback?.FlowPathChanged(this);
            }
        }

        public string SelectedFlowPathToolTipText
        {
            get
            {
                // With two or more cells, the first is the blank and the second the ligand cell,
                // so 2, 1 gives ligand 1 and blank 2. With one cell, that cell is the ligand, and
                // the blank is the first cell of the second option that differs from it. The
                // getter reads SelectedFlowPath without a null check, so it needs a selection.
                var ligandFlowCell = SelectedFlowPath.FlowPathValue.FlowCellsInOrder.Length > 1 ?
                    SelectedFlowPath.FlowPathValue.FlowCellsInOrder[1].ToString(CultureInfo.InvariantCulture) :
                    SelectedFlowPath.FlowPathValue.FlowCellsInOrder.First().ToString(CultureInfo.InvariantCulture);

                var blankFlowCell = SelectedFlowPath.FlowPathValue.FlowCellsInOrder.Length > 1 ?
                    SelectedFlowPath.FlowPathValue.FlowCellsInOrder[0].ToString(CultureInfo.InvariantCulture) :
                    FlowPathSelectionViewModels[1].FlowPathValue.FlowCellsInOrder.FirstOrDefault(fc => fc != SelectedFlowPath.FlowPathValue.FlowCellsInOrder[0]).ToString(CultureInfo.InvariantCulture);

                return string.Format(CultureInfo.InvariantCulture, "If ligand is adressed to only fc {0}, blank immobilization will be performed in fc {1}.", ligandFlowCell, blankFlowCell);
            }
        }

        private readonly LockState _lockingState;
        public bool IsLocked => _lockingState.IsLocked; 
        public bool IsLockable => _lockingState.IsLockable;

        public bool SupportsSeveralFlowPaths
        {
            get { return FlowPathSelectionViewModels.Count > 1; }
        }

        public FlowPathCommandViewModel(FlowPathProvider flowPathProvider, IFlowPathModel flowPath, LockState lockingState, IFlowPathCommandViewModelCallback callback)
        {
            FlowPathProvider = flowPathProvider;
            FlowPath = flowPath;
            Callback = callback;
            _lockingState = lockingState;

            PropertyChanger = new PropertyChangedModule(this);
            _selectedFlowPath = PropertyChanger.CreateProperty<FlowPathSelectionViewModel>(null, nameof(SelectedFlowPath));
        }

        public void CreateFlowPathModels()
        {
            // Each provider path becomes an option named by its cells joined with a comma and a
            // space, such as "1, 2"; with no paths, a single "None" option with no cells is
            // offered.
            var flowPathSelectionViewModels = FlowPathProvider.FlowPaths.Any() ?
                FlowPathProvider.FlowPaths.Select(fp => new FlowPathSelectionViewModel(new FlowPathValue(fp.FlowCells.ToArray()), string.Join(", ", fp.FlowCells), FlowPathProvider.IsSingleSelected))
            : Enumerable.Repeat(new FlowPathSelectionViewModel(new FlowPathValue(new int[] { }), "None", FlowPathProvider.IsSingleSelected), 1);

            FlowPathSelectionViewModels = flowPathSelectionViewModels.ToList();

            if (FlowPath.UnusableFlowParts != null)
            {
                // Unusable entries are compared with all spaces removed, so "1,2" removes the
                // option "1, 2". Removal waits for the second loop because the list cannot change
                // while it is being enumerated.
                var itemsToRemove = new List<FlowPathSelectionViewModel>();
                foreach (var unusableFlowPath in FlowPath.UnusableFlowParts)
                {
                    foreach (var flowPathSelectionViewModel in FlowPathSelectionViewModels)
                    {
                        if (flowPathSelectionViewModel.DisplayName.Trim().Replace(" ", "") == unusableFlowPath.Trim().Replace(" ", ""))
                        {
                            itemsToRemove.Add(flowPathSelectionViewModel);
                        }
                    }
                }

                foreach(var itemToRemove in itemsToRemove)
                {
                    FlowPathSelectionViewModels.Remove(itemToRemove);
                }
            }

            // A match needs the same cells in the same order. With no match the selection becomes
            // null, and the setter then clears the model's cells.
            SelectedFlowPath = FlowPathSelectionViewModels.FirstOrDefault(x => x.FlowPathValue.FlowCellsInOrder.SequenceEqual(FlowPath.FlowCellsInOrder));
            PropertyChanger.RaisePropertyChanged(nameof(SupportsSeveralFlowPaths));
            PropertyChanger.RaisePropertyChanged(nameof(FlowPathSelectionViewModels));
            PropertyChanger.RaisePropertyChanged(nameof(SelectedFlowPath));
        }

        public void RefreshFlowPath(FlowPathProvider flowPathProvider)
        {
            FlowPathProvider = flowPathProvider;
            CreateFlowPathModels();
        }

        public bool IsFlowCellUsed(int flowCellNumber)
        {
            // False when nothing is selected.
            return SelectedFlowPath?.FlowPathValue.FlowCellsInOrder.Contains(flowCellNumber) ?? false;
        }

        public void RefreshCommandColor(WellColor commandColor)
        {
            // One indicator per provider flow cell, in provider order, marked from the model's
            // current cells; the SelectedFlowPath setter indexes this list by cell number minus
            // one.
            CommandFlowPathIndicatorViewModels = FlowPathProvider.FlowCells.Select(fc => new CommandFlowPathIndicatorViewModel(commandColor, FlowPath.FlowCellsInOrder.Contains(fc))).ToList();
            PropertyChanger.RaisePropertyChanged(nameof(CommandFlowPathIndicatorViewModels));
        }

        public void Refresh(FlowPathProvider data)
        {
            RefreshFlowPath(data);
        }
    }

    /// <summary>
    /// Bundles an instrument's flow cells and selectable flow paths with the IsSingleSelected flag
    /// that is handed to every selection option.
    /// </summary>
    public sealed class FlowPathProvider
    {
        public IEnumerable<int> FlowCells { get; }
        public IEnumerable<InstrumentFlowPath> FlowPaths { get; }
        public bool IsSingleSelected { get; }

        public FlowPathProvider(IEnumerable<int> flowCells, IEnumerable<InstrumentFlowPath> flowPaths, bool isSingleSelected)
        {
            FlowCells = flowCells;
            FlowPaths = flowPaths;
            IsSingleSelected = isSingleSelected;
        }

        public FlowPathProvider(int numberOfFlowCellsPerChannel, IEnumerable<InstrumentFlowPath> flowPaths, bool isSingleSelected)
        {

            // Numbers the cells 1 to n, so 4 gives 1, 2, 3, 4 and 0 gives no cells.
            FlowCells = Enumerable.Range(1, numberOfFlowCellsPerChannel).ToList();
            FlowPaths = flowPaths;
            IsSingleSelected = isSingleSelected;
        }
    }
}
