using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;

namespace Solrato.Platform20.Control.Immobilization.Models
{
    /// <summary>
    /// Matches the ligand commands of a cycle by command type. Plain injects and the ligand inject
    /// are both Analyte commands; for Analyte only the one marked LigandInject matches.
    /// </summary>
    internal static class LigandCommand
    {
        public static bool Is(BaseCommand command, CommandType type)
        {
            return command.CommandType == type
                   && (type != CommandType.Analyte
                       || (command as BaseImmobilizationCommand)?.CommandImmobilizationType == CommandTypeImmobilization.LigandInject);
        }
    }
}
