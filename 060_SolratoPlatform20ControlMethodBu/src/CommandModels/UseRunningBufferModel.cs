/*
 * Reacts to the "use running buffer" toggle. True resets the command's solution in the cycles;
 * false puts the command and its children back on a general positioning group from the retriever.
 * Both paths then refresh cycles and groups.
 */
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;
using System;

namespace Solrato.Platform20.Control.MethodBuilderModel.CommandModels
{
    public sealed class UseRunningBufferModel : IValueChangeReaction<bool>
    {
        private readonly IVariableChangedModel _variableChanged;
        private readonly IMethodRefresher _refresher;

        public UseRunningBufferModel(IVariableChangedModel variableChanged, IMethodRefresher refresher)
        {
            _variableChanged = variableChanged ?? throw new ArgumentNullException(nameof(variableChanged));
            _refresher = refresher ?? throw new ArgumentNullException(nameof(refresher));
        }

        public void OnValueChange(bool newValue)
        {
            if (newValue)
            {
                _variableChanged.ResetSolutionForCommandInCycles();
            }
            else
            {
                _variableChanged.ResetPositioningGroupToDefault(PositioningGroupType.Default);
            }
            // Cycles refresh before groups, so empty-group removal runs after the cycle instances
            // are refreshed.
            _refresher.RefreshCycles();
            _refresher.RefreshGroups();
        }
    }
}
