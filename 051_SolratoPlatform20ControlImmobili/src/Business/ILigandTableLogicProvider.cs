using System;
using System.Collections.Generic;
using Solrato.Platform20.Control.Immobilization.ViewModels;

namespace Solrato.Platform20.Control.Immobilization.Business
{
    /// <summary>
    /// MVVM logic bridge inteface to the ligand table for the Ligand table view model.
    /// </summary>
    public interface ILigandTableLogicProvider
    {
        /// <summary>
        /// Occurs when ligand table logic updated.
        /// </summary>
        event EventHandler<LigandTableLogicEventArgs> LigandTableLogicUpdate;

        /// <summary>
        /// Occurs when cycle is disposed.
        /// </summary>
        event EventHandler<LigandTableDisposeCycleEventArgs> LigandTableDisposeCycleUpdate;

        /// <summary>
        /// Updates the name of a ligand object.
        /// </summary>
        /// <param name="flowCellViewModel">The flow cell view model.</param>
        void UpdateLigandFromFlowCell(FlowCellViewModel flowCellViewModel);

        /// <summary>
        /// Gets the ligand object from the passed object.
        /// </summary>
        /// <param name="objectId">The object id.</param>
        /// <returns>The ligand object.</returns>
        LigandObject GetLigandObject(int objectId);

        /// <summary>
        /// Sets the selectable flow cells for a cycle.
        /// </summary>
        /// <param name="cycleId">The cycle id.</param>
        /// <param name="flowCellIdList">The flow cell id list.</param>
        void SetSelectableFlowCells(int cycleId, List<int> flowCellIdList);

        /// <summary>
        /// Sets the selected flow cells of the ligand.
        /// </summary>
        /// <param name="cycleId">The cycle id.</param>
        /// <param name="selectedFlowPaths">The selected flow path.</param>
        /// <param name="isSingleSelect">A value indicating whether only one is selected at a time</param>
        void SetSelectedFlowCellsOnLigand(int cycleId, IList<int> selectedFlowPaths, bool isSingleSelect);

        /// <summary>
        /// Sets if a channel has a lock on it preventing it to be able to be changed.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        /// <param name="isUsed">A value indicating whether the channel is locked.</param>
        /// <param name="cycleId">The cycle id.</param>
        void SetLockedChannelStatus(int channelId, bool isUsed, int cycleId);

        /// <summary>
        /// Sets the copy to all for cycle.
        /// </summary>
        /// <param name="cycle">The cycle.</param>
        /// <param name="isCopyAll">The setting value.</param>
        void SetCopyToAllForCycle(int cycle, bool isCopyAll);

        /// <summary>
        /// Gets the value for setting copy to all for cycle.
        /// </summary>
        /// <param name="cycle">The cycle id.</param>
        /// <returns>The copy to all value.</returns>
        bool GetCopyToAllForCycle(int cycle);

        /// <summary>
        /// Sets the value of is show molecular weight
        /// </summary>
        /// <param name="isShowMolecularWight">A value indicating whether the content's of molecular weight should be visible or not</param>
        void SetShowMolecularWeight(bool isShowMolecularWight);

        /// <summary>
        /// Get the value of ShowMolecularWeight.
        /// </summary>
        /// <returns>A value indicating whether the content's of molecular weight should be visible or not.</returns>
        bool GetShowMolecularWeight();

        /// <summary>
        /// Gets a list of the selectable cells for the cycle.
        /// </summary>
        /// <param name="cycleId">The cycle id.</param>
        /// <returns>A list of the selectable cells.</returns>
        List<int> SelectableFlowCells(int cycleId);

        /// <summary>
        /// Determines whether the channel is locked in this cycle.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        /// <param name="cycleId">The cycle id.</param>
        /// <returns>Returns true if the channel is locked in this cycle.</returns>
        bool IsChannelUsed(int channelId, int cycleId);

        /// <summary>
        /// Determines whether the channel is visible in this cycle.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        /// <param name="cycleId">The cycle id.</param>
        /// <returns>Returns true if the channel is visible in this cycle.</returns>
        bool IsChannelEnabled(int channelId, int cycleId);

        /// <summary>
        /// Determines whether the specified flow cell is enabled in cycle.
        /// </summary>
        /// <param name="cycleId">The cycle id.</param>
        /// <param name="flowCellId">The flow cell id.</param>
        /// <returns>
        ///   True if the flow cell is enabled in the cycle; otherwise, false.
        /// </returns>
        bool IsFlowCellEnabledInCycle(int cycleId, int flowCellId);

        /// <summary>
        /// Determines whether all channels is opened in cycle.
        /// </summary>
        /// <param name="cycleId">The cycle id.</param>
        /// <returns>True if the channel is visible in this cycle.</returns>
        bool? IsAllChannelsUsedInCycle(int cycleId);

        /// <summary>
        /// Sets all channels selected or not in cycle.
        /// </summary>
        /// <param name="cycleId">The cycle id.</param>
        /// <param name="isSelected">A value indicating whether all channels are selected.</param>
        void SetAllChannelsInCycle(int cycleId, bool isSelected);

        /// <summary>
        /// Removes a cycle. Implementations raise LigandTableDisposeCycleUpdate for the ligand
        /// objects that are released.
        /// </summary>
        void DisposeCycle(int cycleId);

        /// <summary>
        /// Refreshes after a cycle is changed.
        /// </summary>
        void RefreshOnCycleChange();

        /// <summary>
        /// Determines whether a new cycle can be created.
        /// </summary>
        /// <returns>
        /// True if a new is allowed to be created; otherwise, false.
        /// </returns>
        bool CanNewCycleBeCreated();

        /// <summary>
        /// Merges the second cycle into the first. The first id is the one that remains; the order
        /// of the arguments matters.
        /// </summary>
        void MergeCycle(int cycleIdToMergeTo, int cycleIdToMerge);
    }
}
