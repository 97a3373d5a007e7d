using Solrato.Platform20.Control.Immobilization.Models;

namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    /// <summary>
    /// Represents the option to target a flow cell in a ligand table.
    /// </summary>
    public class TargetFlowCellChoiceViewModel
    {
        /// <summary>
        /// Creates a new instance of a flow cell target choice with the specified position.
        /// </summary>
        /// <param name="flowCell">A target flow cell number.</param>
        /// <param name="name">The name of the TargetFlowCellChoiceViewModel.</param>
        public TargetFlowCellChoiceViewModel(int flowCell, string name)
        {
            // The number and the display name are stored as given and never change, so a new
            // instance is needed for a different option.
            FlowCell = flowCell;
            Name = name;
        }

        /// <summary>
        /// The name of the TargetFlowCellChoiceViewModel.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Flow cell number.
        /// </summary>
        public int FlowCell { get; }
    }

}
