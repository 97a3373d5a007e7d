/*
 * One reference-flow-cell option. The given list is stored as passed, not copied. An empty list
 * displays as "None", and [1,3] displays as "1,3".
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    public class ReferenceFlowCellsViewModel : PropertyChangedNotifier
    {
        public string DisplayName { get; }

        public List<int> FlowCells { get; }

        public ReferenceFlowCellsViewModel(List<int> referenceFlowCells)
        {
            FlowCells = referenceFlowCells;
            DisplayName = referenceFlowCells.Any() ? string.Join(",", referenceFlowCells) : "None";
        }
    }
}
