/*
 * Reads and writes a command's flow path: the cell order and fixed-value flags come straight from
 * the command, and assignment replaces the command's FlowPathValue only when the new order
 * differs.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;

namespace Solrato.Platform20.Control.MethodBuilderModel.CommandModels
{
    public class FlowPathModel : IFlowPathModel
    {
        private readonly BaseCommand _commandDataModel;

        public FlowPathModel(BaseCommand commandDataModel)
        {
            _commandDataModel = commandDataModel;
        }

        public IReadOnlyCollection<int> FlowCellsInOrder => _commandDataModel.FlowPathValue.FlowCellsInOrder;
        public List<string> UnusableFlowParts => _commandDataModel.UnusableFlowParts;


        public void AssignFlowCellsInOrder(IEnumerable<int> flowCellsInOrder)
        {
            // SequenceEqual compares element by element, so [1,2] against [2,1] counts as a change
            // and stores a new value, while an equal sequence leaves the existing object in place.
            if (!_commandDataModel.FlowPathValue.FlowCellsInOrder.SequenceEqual(flowCellsInOrder))
            {
                _commandDataModel.FlowPathValue = new FlowPathValue(flowCellsInOrder.ToArray());
            }
        }

        public bool IsFixedFlowPathValue => _commandDataModel.IsFixedFlowPathValue;
        public bool IsFixedFlankingFlowPathValue => _commandDataModel.IsFixedFlankingFlowPathValue;
    }
}
