/*
 * Applies variable-related resets to one command. Resetting solutions delegates to the method, for
 * the command and row type given at construction. Resetting positioning groups assigns a general
 * group from the retriever to the command, then recurses into each child through a new model that
 * shares the same method, step, row type and retriever.
 */
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;

namespace Solrato.Platform20.Control.MethodBuilderModel.CommandModels
{
    internal sealed class VariableChangedModel : IVariableChangedModel
    {
        private readonly Method _method;
        private readonly AssayStep _assayStep;
        private readonly BaseCommand _command;
        private readonly PositionRowType _positionRowType;
        private readonly IPositioningGroupRetriever _positioningGroupRetriever;

        public VariableChangedModel(Method method, AssayStep assayStep, BaseCommand command, PositionRowType positionRowType,
            IPositioningGroupRetriever positioningGroupRetriever)
        {
            _method = method;
            _assayStep = assayStep;
            _command = command;
            _positionRowType = positionRowType;
            _positioningGroupRetriever = positioningGroupRetriever ?? throw new System.ArgumentNullException(nameof(positioningGroupRetriever));
        }

        public void ResetSolutionForCommandInCycles()
        {
            _method.ResetSolutionForCommandoInCycles(_command, _positionRowType);
        }

        public void ResetPositioningGroupToDefault(PositioningGroupType positioningGroupType)
        {
            _command.PositioningGroup = _positioningGroupRetriever.GetPositioningGroup(GetParameters(PositionGroupType.General));

            var childCommands = _command.ChildCommands;

            // A null child list counts as empty, which ends the recursion at leaf commands; a
            // parent with two children and one grandchild gets four group assignments.
            foreach (var childCommand in childCommands ?? Enumerable.Empty<BaseCommand>())
            {
                var childCommand2 = new VariableChangedModel(_method, _assayStep, childCommand, _positionRowType,_positioningGroupRetriever);
                childCommand2.ResetPositioningGroupToDefault(positioningGroupType);
            }
        }

        /// <summary>
        /// Bundles this model's method, step and command with the requested group type for the
        /// retriever.
        /// </summary>
        private PositioningGroupParameters GetParameters(PositionGroupType groupType)
        {
            return new PositioningGroupParameters(_method, _assayStep, _command, groupType);
        }
    }
}
