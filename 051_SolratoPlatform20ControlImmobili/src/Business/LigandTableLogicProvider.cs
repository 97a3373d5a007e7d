/*
 * Keeps the state of an immobilization ligand table: a fixed grid of LigandObject entries, one per
 * flow cell and channel, plus a list of CycleControlObject entries. Each cycle entry ties a cycle
 * id to an immobilization step and holds its selected flow cells, flow paths and copy-to-all flag.
 * Ownership of a grid cell is recorded on the ligand itself through CycleId and IsUsed, and the
 * methods that select flow cells, lock channels or edit names read and write those flags so that
 * two cycles do not claim the same cell. The constructor builds the grid for the instrument type
 * and, when the method already has immobilization steps, rebuilds ligands and cycles from the
 * saved steps. Most mutating methods finish by raising LigandTableLogicUpdate, while DisposeCycle
 * and MergeCycle raise LigandTableDisposeCycleUpdate, both with null event arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Immobilization.Models;
using Solrato.Platform20.Control.Immobilization.ViewModels;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;

namespace Solrato.Platform20.Control.Immobilization.Business
{
    /// <summary>
    /// This class provide the Logic for the ligand and the Cycle object.
    /// </summary>
    public class LigandTableLogicProvider : ILigandTableLogicProvider
    {
        /// <summary>
        /// Whether the molecular weight column is shown. It is recomputed from the saved steps
        /// during loading and set by SetShowMolecularWeight. AddCycleObjectToList re-applies it on
        /// each new cycle, so a false value clears every ligand's molecular weight at that point.
        /// </summary>
        private bool _isMolecularWeight;

        #region Events

        /// <summary>
        /// Event is raised every time when something on ligand view is changed and it provide link with Method Section.
        /// </summary>
        public event EventHandler<LigandTableLogicEventArgs> LigandTableLogicUpdate;

        /// <summary>
        /// Event is raised every time when Cycle is removed.
        /// </summary>
        public event EventHandler<LigandTableDisposeCycleEventArgs> LigandTableDisposeCycleUpdate;

        #endregion

        #region Properties

        /// <summary>
        /// This Property provide the Instrument type.
        /// </summary>
        public InstrumentTypeFamily InstrumentTypeFamily { get; }

        /// <summary>
        /// List of ligand object.
        /// </summary>
        public IList<LigandObject> LigandObjectsList => _ligandObjectsList;

        #endregion

        /// <summary>
        /// Grid of ligands, filled once by the constructor and never resized afterwards;
        /// LigandObjectsList hands out this same list, not a copy. Entries are ordered flow cell
        /// first, then channel, so on the 8-needle grid flow cell 1 holds ObjectId 1-8 and flow
        /// cell 2 holds 9-16.
        /// </summary>
        private readonly IList<LigandObject> _ligandObjectsList = new List<LigandObject>();
        /// <summary>
        /// Cycles in the table. Lookups by id take the first match. Methods using First throw
        /// InvalidOperationException when the id is absent, while the FirstOrDefault ones silently
        /// skip their work.
        /// </summary>
        private readonly IList<CycleControlObject> _cycleControlObjectList = new List<CycleControlObject>();

        /// <summary>
        /// This is constructor of Ligand Table Logic Provider Class.
        /// </summary>
        /// <param name="instrumentTypeFamily">Instrument Type</param>
        /// <param name="immobilizationMethod">Immobilization Method</param>
        public LigandTableLogicProvider(InstrumentTypeFamily instrumentTypeFamily, ImmobilizationMethod immobilizationMethod)
        {
            InstrumentTypeFamily = instrumentTypeFamily;

            // The 8-needle layout is 2 flow cells by 8 channels, giving 16 ligands; the 1-needle
            // layout is 6 flow cells by 1 channel, giving 6 ligands. Any other instrument family
            // fails construction.
            if (InstrumentTypeFamily == InstrumentTypeFamily.Solrato8Needle)
            {
                CreateLigandObjectList(2, 8);
            }
            else if (InstrumentTypeFamily == InstrumentTypeFamily.Solrato1Needle)
            {
                CreateLigandObjectList(6, 1);
            }
            else
            {
                throw new NotImplementedException();
            }

            // Only methods with at least one immobilization step are loaded; otherwise the table
            // starts with every ligand unused and no cycles.
            if (immobilizationMethod.AssaySteps.OfType<AssayStepImmobilization>().Any())
            {
                SetLigandTableLogicProviderFromModel(immobilizationMethod);
            }
        }

        /// <summary>
        /// Sets the Ligand Table if Application is opened from a saved method.
        /// </summary>
        /// <param name="immobilizationMethod">Immobilization Method</param>
        private void SetLigandTableLogicProviderFromModel(ImmobilizationMethod immobilizationMethod)
        {
            // Cycle ids count every immobilization step in order, including steps with no cycle
            // runs. The third immobilization step therefore becomes cycle 3 even if an earlier
            // step is skipped and gets no cycle object.
            int cycleId = 0;
            foreach (AssayStepImmobilization assayStep in immobilizationMethod.AssaySteps.OfType<AssayStepImmobilization>())
            {
                cycleId++;
                if (assayStep.CycleRunCollection.Any())
                {
                    var flowCellsForCycleStep = assayStep.FlowPathValue.FlowCellsInOrder;
                    int firstFlowCell = flowCellsForCycleStep.First();
                    // True when the step has at least one channel marked as used; the same set of
                    // channel numbers is rebuilt below for the per-ligand check.
                    bool isUsedChannel = assayStep.ChannelSelections.Where(ch => ch.IsChannelUsed).Select(ch => ch.ChannelNumber).ToHashSet().Count > 0;

                    foreach (LigandObject ligand in _ligandObjectsList) // iterate through every ligand object
                    {
                        // Each command type for the step is looked up in order and the first match
                        // is used; for continuous flow steps ContinuousFlowImmobilizeLigand is tried first.
                        CommandChannelCycleData commandChannelCycleData = GetCommandTypeImmobilization(assayStep).Select(commandType => GetCommandChannelCycleDataByCommandType(assayStep, ligand.ChannelId, commandType)).FirstOrDefault(data => data != null);

                        // Only ligands on the first flow cell of the step's path are read from the
                        // saved data; ligands on the other flow cells of the path receive their
                        // values through the copy further down.
                        if (ligand.FlowCellId == firstFlowCell)
                        {
                            if (isUsedChannel && (assayStep.ChannelSelections.Where(ch => ch.IsChannelUsed).Select(ch => ch.ChannelNumber).ToHashSet()).Contains(ligand.ChannelId))
                            {
                                ligand.CycleId = cycleId;
                                ligand.LigandName = commandChannelCycleData.SolutionName ?? string.Empty;
                                ligand.MolecularWeight = !commandChannelCycleData.MolecularWeight.HasValue ? string.Empty : commandChannelCycleData.MolecularWeight.ToString();
                                ligand.IsUsed = true;

                                // With a path of two or more flow cells, every ligand of the same
                                // channel on those flow cells, the current one included, takes the
                                // same cycle, name and molecular weight. Example: path [1, 2] on
                                // channel 4 fills flow cells 1 and 2 of channel 4.
                                if (flowCellsForCycleStep.Length >= 2)
                                {
                                    foreach (LigandObject f in _ligandObjectsList.Where(f => f.ChannelId == ligand.ChannelId && flowCellsForCycleStep.Contains(f.FlowCellId)))
                                    {
                                        f.CycleId = ligand.CycleId;
                                        f.LigandName = ligand.LigandName;
                                        f.MolecularWeight = ligand.MolecularWeight;
                                        f.IsUsed = true;
                                    }
                                }

                                // When the command runs on a different flow path than the step,
                                // the first flow cell's ligand stays used for the cycle but is
                                // flagged IsActDeact and its name is cleared. The copies made
                                // above on the other flow cells keep the name.
                                if (!assayStep.FlowPathValue.FlowCellsInOrder.SequenceEqual(commandChannelCycleData.Command.FlowPathValue.FlowCellsInOrder))
                                {
                                    ligand.IsActDeact = true;
                                    ligand.IsUsed = true;
                                    ligand.LigandName = string.Empty;
                                }
                            }
                        }
                    }

                    // Recomputed after each step, so the flag reflects every ligand loaded so far.
                    // It must be set before AddCycleObjectToList, which re-applies it and would
                    // clear the loaded molecular weights if the flag were false.
                    _isMolecularWeight = _ligandObjectsList.Any(item => !string.IsNullOrEmpty(item.MolecularWeight));
                    AddCycleObjectToList(cycleId, assayStep);
                }
            }
        }

        /// <summary>
        /// Finds the entry for one channel in the injection row of the first command of the given
        /// type in the step's first cycle instance. With no cycle instances it returns a fresh
        /// entry built from a new command of that type, with empty strings and zero. Any missing
        /// link in the chain, or a channel entry that is not a CommandChannelCycleData, yields
        /// null, which lets the caller move on to the next command type.
        /// </summary>
        public static CommandChannelCycleData GetCommandChannelCycleDataByCommandType(AssayStepImmobilization assayStep, int channelNumber, CommandType commandTypeImmobilization)
        {
            if (!assayStep.CycleRunCollection.CycleInstanceList.Any())
            {
                return new CommandChannelCycleData(CommandFactory.CreateCommand(commandTypeImmobilization, "", 0), channelNumber, "");
            }

            var totalCommandCycleData = assayStep.CycleRunCollection.CycleInstanceList.First().CycleDataRow.TotalCommandCycleDataList().FirstOrDefault(x => LigandCommand.Is(x.Command, commandTypeImmobilization))?
                .PositionRows.FirstOrDefault(x => x.PositionRowType == PositionRowType.Injection)?
                .Channels.FirstOrDefault(c => c.ChannelNumber == channelNumber);

            var commandChannelCycleData = totalCommandCycleData as CommandChannelCycleData;

            return commandChannelCycleData;
        }

        /// <summary>
        /// Gives the command types to try, in order. Contact-time steps look only for Analyte
        /// commands; all other steps try ImmobilizationLigandTestInjection first and then
        /// ImmobilizationLigandAimForInject.
        /// </summary>
        private CommandType[] GetCommandTypeImmobilization(AssayStepImmobilization assayStep)
        {
            if (assayStep.ImmobilizationStepType == ImmobilizationStepType.ContactTime)
            {
                return new[] { CommandType.Analyte };
            }

            return new[] { CommandType.ImmobilizationLigandTestInjection, CommandType.ImmobilizationLigandAimForInject };
        }

        #region Public Function
        /// <summary>
        /// This function updates all rows in the immobilization table
        /// Typically this happens when a change has been made in independent command pages.
        /// </summary>
        public void RefreshOnCycleChange()
        {
            // Raises the update event without changing any ligand or cycle state.
            LigandTableLogicUpdated();
        }

        /// <summary>
        /// This function addes a new cycle control object to the List.
        /// </summary>
        /// <param name="assayStepImmobilization">Immobilization Command</param>
        /// <returns></returns>
        public int AddNewCycle(AssayStepImmobilization assayStepImmobilization)
        {
            // Picks the lowest positive id not yet taken by a cycle, so ids freed by DisposeCycle
            // are reused. Example: existing ids 1, 2 and 4 give 3; an empty list gives 1.
            int cycleId = 1;
            while (_cycleControlObjectList.Any(cycle => cycle.CycleId == cycleId))
            {
                cycleId++;
            }

            // Only the cycle record is added; no ligand is claimed until flow cells and channels
            // are selected for it.
            AddCycleObjectToList(cycleId, assayStepImmobilization);

            return cycleId;
        }

        /// <summary>
        /// This function allows the user to discard selected cycle and its elements.
        /// </summary>
        /// <param name="cycleId">Cycle Id</param>
        public void DisposeCycle(int cycleId)
        {
            // A missing cycle is tolerated: ligands carrying the id are still reset and the
            // removal event is still raised.
            var cycleControlObj = _cycleControlObjectList.FirstOrDefault(c => c.CycleId == cycleId);
            if (cycleControlObj != null)
            {
                _cycleControlObjectList.Remove(cycleControlObj);
            }

            foreach (LigandObject ligand in _ligandObjectsList)
            {
                if (ligand.CycleId == cycleId)
                {
                    // Resetting CycleId to 0 together with IsUsed returns the cell to the pool
                    // that SelectableFlowCells and IsChannelEnabled treat as free.
                    ligand.CycleId = 0;
                    ligand.IsActDeact = false;
                    ligand.LigandName = string.Empty;
                    ligand.MolecularWeight = string.Empty;
                    ligand.IsUsed = false;
                }
            }
            LigandTableCycleRemovalUpdated();
        }

        public void MergeCycle(int cycleIdToMergeTo, int cycleIdToMerge)
        {
            // Both cycles must exist, or no ligand changes. Only ligand ownership moves to
            // cycleIdToMergeTo; the cycle record for cycleIdToMerge stays in the list, and the
            // removal event is raised in every case.
            if (_cycleControlObjectList.Any(c => c.CycleId == cycleIdToMergeTo) && _cycleControlObjectList.Any(c => c.CycleId == cycleIdToMerge))
            {
                foreach (LigandObject ligand in _ligandObjectsList)
                {
                    if (ligand.CycleId == cycleIdToMerge)
                    {
                        ligand.CycleId = cycleIdToMergeTo;
                    }
                }
            }
            LigandTableCycleRemovalUpdated();
        }

        /// <summary>
        /// This function proided the cycle id.
        /// </summary>
        /// <param name="assayStepImmobilization">Immobilization Command</param>
        /// <returns></returns>
        public int GetCycleId(AssayStepImmobilization assayStepImmobilization)
        {
            // Matches the step itself or any of its alternatives; throws InvalidOperationException
            // when no cycle was added for either.
            return _cycleControlObjectList.First(c => c.AssayStepImmobilization == assayStepImmobilization || assayStepImmobilization.AssayStepImmobilizationAlternatives.Any(step => step == c.AssayStepImmobilization)).CycleId;

        }

        public LigandObject GetLigandObject(int objectId)
        {
            // Throws InvalidOperationException for an id outside the grid, which is 1-16 on the
            // 8-needle instrument and 1-6 on the 1-needle instrument.
            return _ligandObjectsList.First(l => l.ObjectId == objectId);
        }
        /// <summary>
        /// This function create ligand object list.
        /// </summary>
        /// <param name="noOfFlowCells">Flow Cells</param>
        /// <param name="noOfChannels">Channels</param>
        private void CreateLigandObjectList(int noOfFlowCells, int noOfChannels)
        {
            // Object ids run from 1 in flow-cell-major order, so the flow cell is (id - 1) /
            // channels + 1 and the channel is (id - 1) % channels + 1. On the 8-needle grid, id 11
            // is flow cell 2, channel 3.
            int objectId = 1;

            for (int cell = 1; cell <= noOfFlowCells; cell++)
            {
                for (int channel = 1; channel <= noOfChannels; channel++)
                {
                    _ligandObjectsList.Add(new LigandObject(cell, channel, objectId));
                    objectId++;
                }
            }
        }

        /// <summary>
        /// This function adds the Cycle Object to the Cycle List.
        /// </summary>
        /// <param name="cycleId"></param>
        /// <param name="assayStepImmobilization"></param>
        private void AddCycleObjectToList(int cycleId, AssayStepImmobilization assayStepImmobilization)
        {
            // Re-applying the molecular weight flag raises the update event and, when the flag is
            // false, clears every ligand's molecular weight. On the 1-needle instrument each new
            // cycle starts with copy-to-all turned on.
            CycleControlObject cycleControlObject = new CycleControlObject(cycleId, assayStepImmobilization);
            _cycleControlObjectList.Add(cycleControlObject);
            SetShowMolecularWeight(_isMolecularWeight);
            if (InstrumentTypeFamily == InstrumentTypeFamily.Solrato1Needle)
            {
                SetCopyToAllForCycle(cycleId, true);
            }
        }

        /// <summary>
        /// This Function returns if New Cycle can be Created.
        /// </summary>
        /// <returns></returns>
        public bool CanNewCycleBeCreated()
        {
            // Passing 0, an id AddNewCycle never hands out, makes this true when at least one flow
            // cell still has an unused ligand, or one marked with cycle id 0.
            return SelectableFlowCells(0).Any();
        }

        /// <summary>
        /// This function setup the selectable flow cells according to the cycle type & selected frl path.
        /// </summary>
        /// <returns></returns>
        public List<int> SelectableFlowCells(int cycleId)
        {
            // Collects the flow cells that have at least one ligand either free or already owned
            // by this cycle. A cycle thus keeps its own cells, while cells fully taken by other
            // cycles are left out.
            List<int> flowCellIdList = new List<int>();
            foreach (LigandObject ligand in _ligandObjectsList)
            {
                if (!ligand.IsUsed || ligand.CycleId == cycleId)
                {
                    flowCellIdList.Add(ligand.FlowCellId);
                }
            }

            // Sort undoes the descending order, so the result is distinct and ascending, for
            // example [1, 2] on the 8-needle grid when both flow cells still have a free channel.
            flowCellIdList = flowCellIdList.Distinct().OrderByDescending(fc => fc).ToList();
            flowCellIdList.Sort();
            return flowCellIdList;
        }

        /// <summary>
        /// This function provide the cycle type.
        /// </summary>
        /// <param name="cycle">Cycle Id</param>
        /// <param name="isCopyAll">Copy to All</param>
        public void SetCopyToAllForCycle(int cycle, bool isCopyAll)
        {
            // Throws InvalidOperationException when no cycle has this id; GetCopyToAllForCycle
            // behaves the same way.
            CycleControlObject cycleObject = _cycleControlObjectList.First(c => c.CycleId == cycle);
            cycleObject.IsCopyAll = isCopyAll;
        }

        /// <summary>
        /// This function provide the Cycle Type.
        /// </summary>
        /// <param name="cycle">Cycle Id</param>
        /// <returns></returns>
        public bool GetCopyToAllForCycle(int cycle)
        {
            return _cycleControlObjectList.First(c => c.CycleId == cycle).IsCopyAll;
        }

        /// <summary>
        /// This function provide the Molecular Weight Value based on User selection.
        /// </summary>
        /// <param name="isShowMolecularWight">MW Value</param>
        public void SetShowMolecularWeight(bool isShowMolecularWight)
        {
            // Turning the flag off clears every ligand's molecular weight, so turning it back on
            // does not restore the earlier values.
            _isMolecularWeight = isShowMolecularWight;
            if (!isShowMolecularWight)
            {
                foreach (LigandObject ligandObject in _ligandObjectsList)
                {
                    ligandObject.MolecularWeight = string.Empty;
                }
            }
            LigandTableLogicUpdated();
        }

        /// <summary>
        /// This function provide the MW Value.
        /// </summary>
        /// <returns></returns>
        public bool GetShowMolecularWeight()
        {
            return _isMolecularWeight;
        }

        /// <summary>
        /// This function provide the used channel information.
        /// </summary>
        /// <param name="channelId">Channel Id</param>
        /// <param name="cycleId">Cycle Id</param>
        /// <returns></returns>
        public bool IsChannelUsed(int channelId, int cycleId)
        {
            // True when this cycle owns a used ligand in the channel on any flow cell, not only on
            // the cycle's selected ones.
            return _ligandObjectsList.Any(ligand => ligand.ChannelId == channelId && ligand.CycleId == cycleId && ligand.IsUsed);
        }

        public bool? IsAllChannelsUsedInCycle(int cycleId)
        {
            // Returns a three-state answer. The result is false when the cycle or its selected
            // flow cells are missing.
            var flowCellsInCycle = _cycleControlObjectList.FirstOrDefault(c => c.CycleId == cycleId)?.SelectedFlowCellsInCycleList;

            if (flowCellsInCycle != null)
            {
                List<int> channelList = LigandObjectsList.Select(ligand => ligand.ChannelId).Distinct().ToList();
                // True when every channel has a used ligand on one of the cycle's flow cells,
                // whichever cycle owns it. Otherwise the result is null when at least one channel
                // has a used ligand owned by this cycle there, and false when none does. Example
                // on the 8-needle grid with flow cell 1 selected: channels 1-3 used by this cycle
                // and 4-8 free gives null.
                if (channelList.All(channel => LigandObjectsList.Any(ligand => flowCellsInCycle.Contains(ligand.FlowCellId) && ligand.ChannelId == channel && ligand.IsUsed)))
                {
                    return true;
                }
                else if (channelList.Any(channel => LigandObjectsList.Any(ligand => flowCellsInCycle.Contains(ligand.FlowCellId) && ligand.ChannelId == channel && ligand.CycleId == cycleId && ligand.IsUsed)))
                {
                    return null;
                }
            }

            return false;
        }

        /// <summary>
        /// This fucntion allows the user to select all channels in the column.
        /// </summary>
        /// <param name="cycleId"></param>
        public void SetAllChannelsInCycle(int cycleId, bool isSelected)
        {
            // An unknown cycle id changes nothing and raises no event.
            if (_cycleControlObjectList.FirstOrDefault(c => c.CycleId == cycleId) != null)
            {
                // acquire unused flow paths with selected channels and release used flow paths
                if (isSelected)
                {
                    // Selecting claims only channels that are entirely free on the cycle's flow
                    // cells; channels partly held by any cycle are left alone.
                    AcquireUnusedFlowPaths(cycleId);
                }
                else
                {
                    // Deselecting releases every used ligand of this cycle, on any flow cell.
                    ReleaseUsedFlowPaths(cycleId);
                }

                LigandTableLogicUpdated();
            }
        }

        /// <summary>
        ///This function provide the Channel provide the flowcell.
        /// </summary>
        /// <param name="channelId">Channel Id</param>
        /// <param name="cycleId">Cycle ID</param>
        /// <returns></returns>
        public bool IsChannelEnabled(int channelId, int cycleId)
        {
            // An unknown cycle reports enabled. Otherwise, on each of the cycle's selected flow
            // cells, the channel's ligand must be free or already owned by this cycle. A single
            // cell held by another cycle disables the channel, and an empty selection leaves it
            // enabled.
            CycleControlObject cycleControlObject = _cycleControlObjectList.FirstOrDefault(cycle => cycle.CycleId == cycleId);
            if (cycleControlObject != null)
            {
                foreach (int flowCell in cycleControlObject.SelectedFlowCellsInCycleList)
                {
                    if (!_ligandObjectsList.Any(ligand => ligand.ChannelId == channelId && ligand.FlowCellId == flowCell && (!ligand.IsUsed || ligand.CycleId == cycleId)))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        ///This function provides the flowcell and it's active states in cycle.
        /// </summary>
        /// <param name="cycleId">Cycle Id</param>
        /// <param name="flowCellId">Flow Cell Id</param>
        /// <returns></returns>
        public bool IsFlowCellEnabledInCycle(int cycleId, int flowCellId)
        {
            // Throws InvalidOperationException when no cycle has this id.
            CycleControlObject cycleControlObject = _cycleControlObjectList.First(c => c.CycleId == cycleId);
            return cycleControlObject.SelectedFlowCellsInCycleList.Contains(flowCellId);
        }

        /// <summary>
        /// This function allows the user to update selected flowcells and locked channel based on the active channle and flowcell.
        /// </summary>
        /// <param name="cycleId"></param>
        /// <param name="flowCellIdList"></param>
        public void SetSelectableFlowCells(int cycleId, List<int> flowCellIdList)
        {
            CycleControlObject cycle = _cycleControlObjectList.FirstOrDefault(c => c.CycleId == cycleId);
            if (cycle != null)
            {
                // Holds the flow cells that are in the new list but not in the previous selection,
                // that is, newly added ones. It must be captured before the selection is replaced
                // on the next line.
                List<int> deletedFlowCells = flowCellIdList.Where(item => !cycle.SelectedFlowCellsInCycleList.Contains(item)).ToList();
                cycle.SelectedFlowCellsInCycleList = flowCellIdList;                
                // Only channels this cycle already uses are re-evaluated; channels it has not used
                // stay untouched on the new flow cells.
                List<int> usedChannels = _ligandObjectsList.Where(ligand => ligand.CycleId == cycleId && ligand.IsUsed).Select(l => l.ChannelId).Distinct().ToList();
                // Candidates are ligands in those channels, on any flow cell, that are free or
                // already belong to this cycle; cells of other cycles are never taken over.
                List<LigandObject> ligandObjectsListOfUsedChannels = _ligandObjectsList.Where(ligand => usedChannels.Any(channel => channel == ligand.ChannelId) && (ligand.CycleId == cycleId || !ligand.IsUsed)).ToList();
                foreach (LigandObject ligandObject in ligandObjectsListOfUsedChannels)
                {
                    // A channel can follow the new selection only if none of its ligands on the
                    // new flow cells belongs to another cycle while used.
                    bool isAllOtherFlowCellsNotUsed = _ligandObjectsList.Where(ligand => ligand.ChannelId == ligandObject.ChannelId && flowCellIdList.Contains(ligand.FlowCellId)).All(ligand => ligand.CycleId == cycleId || !ligand.IsUsed);
                    if ((flowCellIdList.Any(i => i == ligandObject.FlowCellId)) && isAllOtherFlowCellsNotUsed)
                    {
                        // Because || binds tighter than ?:, the search accepts any channel when
                        // copy-to-all is on and only the same channel otherwise. It then requires
                        // a used, non-IsActDeact ligand of this cycle, and it runs before this
                        // ligand is claimed.
                        LigandObject activeLigandObject = _ligandObjectsList.FirstOrDefault(item => cycle.IsCopyAll || item.ChannelId == ligandObject.ChannelId ? item.CycleId == cycleId && item.IsUsed && !item.IsActDeact : false);
                        ligandObject.IsUsed = true;
                        ligandObject.CycleId = cycleId;
                        // Name and molecular weight are copied only onto newly added flow cells;
                        // cells already in the selection keep their own values.
                        if (activeLigandObject != null && deletedFlowCells.Contains(ligandObject.FlowCellId))
                        {
                            ligandObject.LigandName = activeLigandObject.LigandName;
                            ligandObject.MolecularWeight = activeLigandObject.MolecularWeight;
                        }
                    }
                }


                // The second pass releases candidates whose flow cell left the selection or whose
                // channel conflicts with another cycle on the new flow cells. The first pass only
                // assigns this cycle, so recomputing the test gives the same result. Example:
                // cycle 1 owns channel 3 on flow cell 1 and the selection grows to [1, 2]; if
                // cycle 2 owns channel 3 on flow cell 2, cycle 1 loses channel 3 on both cells.
                foreach (LigandObject ligandObject in ligandObjectsListOfUsedChannels)
                {
                    bool isAllOtherFlowCellsNotUsed = _ligandObjectsList.Where(ligand => ligand.ChannelId == ligandObject.ChannelId && flowCellIdList.Contains(ligand.FlowCellId)).All(ligand => ligand.CycleId == cycleId || !ligand.IsUsed);

                    if (flowCellIdList.All(i => i != ligandObject.FlowCellId) || !isAllOtherFlowCellsNotUsed)
                    {
                        // Released ligands keep their CycleId; with IsUsed false they count as
                        // free elsewhere.
                        ligandObject.IsUsed = false;
                        ligandObject.LigandName = string.Empty;
                        ligandObject.MolecularWeight = string.Empty;
                        ligandObject.IsActDeact = false;
                    }
                }
            }

            // Raised even when the cycle id is unknown.
            LigandTableLogicUpdated();
        }

        /// <summary>
        /// This function sets the selected flowbath.
        /// </summary>
        /// <param name="cycleId">Cycle Id</param>
        /// <param name="selectedFlowPaths">Flow Path</param>
        /// <param name="isSingleSelect"></param>
        public void SetSelectedFlowCellsOnLigand(int cycleId, IList<int> selectedFlowPaths, bool isSingleSelect)
        {
            CycleControlObject cycleObject = _cycleControlObjectList.FirstOrDefault(c => c.CycleId == cycleId);
            if (cycleObject != null)
            {
                cycleObject.SelectedFlowPathList = selectedFlowPaths;
                var selectedFlowCellsInCycle = cycleObject.SelectedFlowCellsInCycleList;

                // When two flow cells are served by a single flow path, this cycle's used ligands
                // on the first flow cell in the selection list become IsActDeact, with name and
                // molecular weight cleared. Any other combination undoes IsActDeact for this
                // cycle.
                if (selectedFlowCellsInCycle.Count == 2 && selectedFlowPaths.Count == 1)
                {
                    int selectedFlowCell = selectedFlowCellsInCycle.First();

                    foreach (LigandObject ligand in _ligandObjectsList)
                    {
                        if (ligand.CycleId == cycleId && ligand.FlowCellId == selectedFlowCell && ligand.IsUsed)
                        {
                            ligand.IsActDeact = true;
                            ligand.LigandName = string.Empty;
                            ligand.MolecularWeight = string.Empty;
                        }
                    }
                }
                else
                {
                    foreach (LigandObject ligand in _ligandObjectsList.Where(l => l.CycleId == cycleId && l.IsActDeact))
                    {
                        // Refills a reverted ligand from an active ligand of the cycle, on the
                        // same channel unless copy-to-all is on; ligands reverted earlier in this
                        // loop already count as active. With no source, only the name is cleared
                        // and the molecular weight stays.
                        LigandObject activeLigand = _ligandObjectsList.FirstOrDefault(item => cycleObject.IsCopyAll || item.ChannelId == ligand.ChannelId ? item.CycleId == cycleId && item.IsUsed && !item.IsActDeact : false);
                        ligand.IsActDeact = false;
                        if (activeLigand != null)
                        {
                            ligand.LigandName = activeLigand.LigandName;
                            ligand.MolecularWeight = activeLigand.MolecularWeight;
                        }
                        else
                        {
                            ligand.LigandName = string.Empty;
                        }
                    }
                }
            }
            // Raised even when the cycle id is unknown.
            LigandTableLogicUpdated();
        }

        /// <summary>
        /// This function sets the locked status for the chcnnel in cycle.
        /// </summary>
        /// <param name="channelId">Channel Id</param>
        /// <param name="isUsed">Used or not</param>
        /// <param name="cycleId">Cycle Id</param>
        public void SetLockedChannelStatus(int channelId, bool isUsed, int cycleId)
        {
            CycleControlObject cycleObject = _cycleControlObjectList.FirstOrDefault(c => c.CycleId == cycleId);
            if (cycleObject != null)
            {
                // The source for copied values is found before any change, so it reflects the
                // cycle's state from before this lock or unlock.
                LigandObject activeLigand = _ligandObjectsList.FirstOrDefault(item => cycleObject.IsCopyAll || item.ChannelId == channelId ? item.CycleId == cycleId && item.IsUsed && !item.IsActDeact : false);

                foreach (LigandObject ligandObject in _ligandObjectsList.Where(item => item.ChannelId == channelId))
                {
                    // Unlocking clears IsActDeact on every flow cell of the channel, including
                    // cells outside this cycle's selection.
                    if (ligandObject.IsActDeact && !isUsed)
                    {
                        ligandObject.IsActDeact = false;
                    }

                    // Only the cycle's selected flow cells are locked or unlocked. Unlocking keeps
                    // CycleId but clears IsUsed, name and molecular weight.
                    if (cycleObject.SelectedFlowCellsInCycleList.Any(i => i == ligandObject.FlowCellId))
                    {
                        if (isUsed)
                        {
                            ligandObject.IsUsed = true;
                            ligandObject.CycleId = cycleId;
                            if (activeLigand != null)
                            {
                                ligandObject.LigandName = activeLigand.LigandName;
                                ligandObject.MolecularWeight = activeLigand.MolecularWeight;
                            }
                        }
                        else
                        {
                            ligandObject.LigandName = string.Empty;
                            ligandObject.MolecularWeight = string.Empty;
                            ligandObject.IsUsed = false;
                        }
                    }
                }

                // Locking re-runs SetSelectedFlowCellsOnLigand so newly locked cells follow the
                // IsActDeact rule for the stored flow paths. That call raises the update event, so
                // a known cycle gets exactly one event either way.
                if (isUsed)
                {
                    SetSelectedFlowCellsOnLigand(cycleId, cycleObject.SelectedFlowPathList, false);
                }
                else
                {
                    LigandTableLogicUpdated();
                }
            }
        }

        public void AcquireUnusedFlowPaths(int cycleId)
        {
            // Throws InvalidOperationException for an unknown cycle. This method raises no event
            // itself; SetAllChannelsInCycle raises it after calling here.
            CycleControlObject cycle = _cycleControlObjectList.First(c => c.CycleId == cycleId);

            var channels = LigandObjectsList.Select(ligand => ligand.ChannelId).Distinct().ToList();

            foreach (int channel in channels)
            {
                var ligandObjectsOfCycleStepAndChannel = LigandObjectsList.Where(ligand => ligand.ChannelId == channel && cycle.SelectedFlowCellsInCycleList.Contains(ligand.FlowCellId)).ToList();

                // A channel is claimed only when all its ligands on the selected flow cells are
                // free. A single cell held by any cycle, this one included, leaves the whole
                // channel as it is.
                if (ligandObjectsOfCycleStepAndChannel.All(ligand => !ligand.IsUsed))
                {
                    foreach (LigandObject ligand in ligandObjectsOfCycleStepAndChannel)
                    {
                        ligand.IsUsed = true;
                        ligand.CycleId = cycleId;
                    }

                    // With two flow cells on one flow path, the first claimed ligand in grid
                    // order, which is the lower flow cell id, is marked IsActDeact.
                    if (cycle.SelectedFlowCellsInCycleList.Count == 2 && cycle.SelectedFlowPathList.Count == 1)
                    {
                        ligandObjectsOfCycleStepAndChannel.First().IsActDeact = true;
                    }
                }
            }
        }

        private void ReleaseUsedFlowPaths(int cycleId)
        {
            foreach (LigandObject ligand in _ligandObjectsList)
            {
                // CycleId is left as is; with IsUsed false the cell is free for other cycles.
                if (ligand.IsUsed && ligand.CycleId == cycleId)
                {
                    ligand.IsUsed = false;
                    ligand.LigandName = string.Empty;
                    ligand.MolecularWeight = string.Empty;
                    ligand.IsActDeact = false;
                }
            }
        }

        /// <summary>
        /// This function provide the logic behind the connection between the Ligand Object and Method section
        /// </summary>
        /// <param name="flowCellViewModel">Flow Cell View Model</param>
        public void UpdateLigandFromFlowCell(FlowCellViewModel flowCellViewModel)
        {
            // Throws InvalidOperationException when no ligand has the view model's ObjectId. The
            // ligand takes the view model's cycle id, and UpdateRelatedLigandObjects throws unless
            // a cycle object with that id exists.
            LigandObject ligand = _ligandObjectsList.First(l => l.ObjectId == flowCellViewModel.ObjectId);
            ligand.LigandName = flowCellViewModel.Ligand;
            ligand.MolecularWeight = flowCellViewModel.MolecularWeight;
            ligand.CycleId = flowCellViewModel.CycleId;
            ligand.IsUsed = true;

            UpdateRelatedLigandObjects(ligand);
        }

        /// <summary>
        /// This function provide links to all connected objects in one go.
        /// </summary>
        /// <param name="ligand"></param>
        public void UpdateRelatedLigandObjects(LigandObject ligand)
        {
            // Throws InvalidOperationException when the ligand's cycle has no cycle object, for
            // example cycle id 0.
            CycleControlObject cycle = _cycleControlObjectList.First(c => c.CycleId == ligand.CycleId);

            // Copy-to-all spreads the name and molecular weight to every used, non-IsActDeact
            // ligand of the cycle on its selected flow cells, across all channels.
            if (cycle.IsCopyAll)
            {
                foreach (LigandObject ligandObject in _ligandObjectsList)
                {
                    if (cycle.SelectedFlowCellsInCycleList.Any(i => i == ligandObject.FlowCellId) && ligandObject.CycleId == ligand.CycleId && ligandObject.IsUsed && !ligandObject.IsActDeact)
                    {
                        ligandObject.LigandName = ligand.LigandName;
                        ligandObject.MolecularWeight = ligand.MolecularWeight;
                        ligandObject.IsUsed = ligand.IsUsed;
                    }
                }
            }
            else
                {
                    // Without copy-to-all, values spread along the edited ligand's channel only
                    // when the cycle has exactly two selected flow cells; with any other count
                    // only the edited ligand changes.
                    bool copyIsNotAvailableAndManipulatedLigandIsAct = cycle.SelectedFlowCellsInCycleList.Count == 2;
                    if (copyIsNotAvailableAndManipulatedLigandIsAct)
                    {
                        foreach (LigandObject ligandObject in _ligandObjectsList)
                        {
                            if (ligandObject.CycleId == ligand.CycleId && ligandObject.ChannelId == ligand.ChannelId && ligandObject.IsUsed && !ligandObject.IsActDeact)
                            {
                                ligandObject.LigandName = ligand.LigandName;
                                ligandObject.MolecularWeight = ligand.MolecularWeight;
                                ligandObject.IsUsed = ligand.IsUsed;
                            }
                        }
                    }
                }

            LigandTableLogicUpdated();
        }

        /// <summary>
        /// This function updates the connected objects
        /// </summary>
        public void LigandTableLogicUpdated()
        {
            // Handlers receive null event arguments.
            LigandTableLogicUpdate?.Invoke(this, null);
        }

        /// <summary>
        /// This function updates the Control cells.
        /// </summary>
        private void LigandTableCycleRemovalUpdated()
        {
            // Handlers receive null event arguments here too.
            LigandTableDisposeCycleUpdate?.Invoke(this, null);
        }
        #endregion
    }
}
