/*
 * Cycle-row contract for external import. It applies selected column mappings to cycle data,
 * passing the reagent flask content by ref so an implementation can replace it, and it validates
 * positions for commands.
 */
using Solrato.Platform20.Common.Positioning;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    public interface ICycleRows
    {
        void ApplyColumnMappings(CommandCycleData data, IList<SelectionColumn> columns, ref PositioningVial customReagentFlaskContent);

        ValidationResult ValidatePositions(List<BaseCommand> commands, List<SelectionColumn> columns);
    }
}
