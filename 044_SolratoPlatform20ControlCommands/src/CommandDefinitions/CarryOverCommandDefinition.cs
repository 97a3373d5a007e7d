/*
 * Defines a carryover command as a single inject on the column-cleaning row. It exposes flow rate,
 * contact time, comment, command name and command type name, and each is read once per cycle from
 * its variable source.
 */
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;

namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
    public sealed class CarryOverCommandDefinition : ICommandParameterDefiner
    {
        public void DefineParameters(ICommandParameterBuilder commandBuilder)
        {
            // Every parameter is registered on this one inject, so the command has no per-channel
            // parameters.
            var carryover = commandBuilder.ForInject(PositionRowType.ColumnCleaning);

            carryover.PerCycle(ParameterIds.FlowRate, VariableSources.FlowRate);
            carryover.PerCycle(ParameterIds.ContactTime, VariableSources.ContactTime);
            carryover.PerCycle(ParameterIds.Comment, VariableSources.Comment);
            carryover.PerCycle(ParameterIds.CommandName, VariableSources.CommandName);
            carryover.PerCycle(ParameterIds.CommandTypeName, VariableSources.CommandTypeName);
        }
    }
}
