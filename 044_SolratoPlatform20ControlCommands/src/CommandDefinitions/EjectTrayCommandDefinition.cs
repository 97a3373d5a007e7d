/*
 * Defines an eject-tray command that carries only descriptive parameters: comment, command name
 * and command type name. Each is registered once per cycle on the column-cleaning inject row, so
 * the command has no flow, time or position settings.
 */
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;

namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
    public class EjectTrayCommandDefinition : ICommandParameterDefiner
    {
        public void DefineParameters(ICommandParameterBuilder commandBuilder)
        {
            var eject = commandBuilder.ForInject(new InjectRowIdentifier(PositionRowType.ColumnCleaning));

            eject.PerCycle(ParameterIds.Comment, VariableSources.Comment);
            eject.PerCycle(ParameterIds.CommandName, VariableSources.CommandName);
            eject.PerCycle(ParameterIds.CommandTypeName, VariableSources.CommandTypeName);
        }
    }
}
