using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;

namespace Solrato.Platform20.Control.Immobilization.Business
{
    /// <summary>
    /// An object to control a cycle and more specific a data binding 
    /// property called IsCopyAll.
    /// </summary>
    public class CycleControlObject
    {
        /// <summary>
        /// A List containing the selected cells in the cycle.
        /// </summary>
        public List<int> SelectedFlowCellsInCycleList;

        /// <summary>
        /// A List containing the selected flow cell's and monitored flow cell's flow path.
        /// </summary>
        public IList<int> SelectedFlowPathList;

        /// <summary>
        /// Initializes a new instance of the <see cref="CycleControlObject" /> class.
        /// </summary>
        /// <param name="cycleId">The cycle id.</param>
        /// <param name="assayStepImmobilization">The cycle's assay step immobilization.</param>
        public CycleControlObject(int cycleId, AssayStepImmobilization assayStepImmobilization)
        {
            // The step must not be null; its flow path is read immediately below.
            AssayStepImmobilization = assayStepImmobilization;
            CycleId = cycleId;
            // New cycles start with copy-to-all on, so ligand changes spread to other cycles until
            // the user turns it off.
            IsCopyAll = true;
            // Copied into a new list, so later edits to the selection do not change the step's
            // FlowCellsInOrder. Initially every flow cell of the cycle is selected.
            SelectedFlowCellsInCycleList = new List<int>(assayStepImmobilization.FlowPathValue.FlowCellsInOrder);
            // Starts empty; flow paths are only filled once a selection is made.
            SelectedFlowPathList = new List<int>();
        }

        /// <summary>
        /// Gets the cycle id.
        /// </summary>
        public int CycleId { get; }

        /// <summary>
        /// Gets or sets a value indicating whether a ligand from this cycle is copied 
        /// to all other cycles.
        /// </summary>
        public bool IsCopyAll { get; set; }

        /// <summary>
        /// Gets the cycles assay step immobilization.
        /// </summary>
        public AssayStepImmobilization AssayStepImmobilization { get; }
    }
}
