/*
 * Wraps one flow-path choice for a selection list. The parameterless constructor makes the
 * "Select" placeholder, with no flow path or cells. The other constructor copies the path's flow
 * cells into a list and shows them comma-joined, so cells 1 and 2 display as "1,2".
 */
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    public class FlowCellsViewModel : PropertyChangedNotifier
    {

        public InstrumentFlowPath FlowPath { get; }
        public string DisplayName { get; }
        public List<int> FlowCells { get; }
        public bool IsSelectOption { get; }

        public FlowCellsViewModel() //select
        {
            DisplayName = "Select";
            IsSelectOption = true;
        }

        public FlowCellsViewModel(InstrumentFlowPath flowPath)
        {
            FlowPath = flowPath;
            FlowCells = flowPath.FlowCells.ToList();
            DisplayName = string.Join(",", FlowCells);
        }
    }
}
