/*
 * Builds the group names and general group types that both retrievers use. The names interpolate
 * the enum member name, so they follow directly from CommandType.
 */
namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
    using System.Globalization;
    using Solrato.Platform20.Common.MethodBuilderModel.Models;
    using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
    using Solrato.Platform20.Common.Positioning;
    using Solrato.Platform20.Common.Resources;
    using Solrato.Platform20.Control.Common;
    using Solrato.Platform20.Control.Configuration;

    public static class PositioningGroupsBusiness
    {
        private const string DefaultGroupName = "DefaultGroup";
        private const string NewGroupName = "NewGroup";

        /// <summary>
        /// Gets the default group name for a command type.
        /// </summary>
        /// <param name="commandType">Some command type</param>
        /// <returns>The default group name.</returns>
        public static string GetDefaultGroupName(CommandType commandType)
        {
            // For example, Capture gives "CaptureDefaultGroup".
            return $"{commandType}{PositioningGroupsBusiness.DefaultGroupName}";
        }

        public static string GetPerCommandGroupName(CommandType commandType, int identifier)
        {
            // For example, Analyte with identifier 12 gives "NewGroupAnalyte12". The invariant
            // culture keeps the number's text the same under any current culture.
            return $"{PositioningGroupsBusiness.NewGroupName}{commandType}{identifier.ToString(CultureInfo.InvariantCulture)}";
        }

        public static string GetCommandTypeGroupPrefix(CommandType commandType)
        {
            // This matches GetPerCommandGroupName without the identifier. For example, Dual gives
            // "NewGroupDual".
            return $"{PositioningGroupsBusiness.NewGroupName}{commandType}";
        }

        public static PositioningGroupType GetGeneralPositioningGroupTypeForCommand(BaseCommand command, AssayStepType assayStepType)
        {
            switch (command.CommandType)
            {
                case CommandType.Analyte:
                    return PositioningGroupType.Analyte;

                case CommandType.Capture:
                    return PositioningGroupType.Capture;
                case CommandType.Aba:
                    return PositioningGroupType.AbaSolution;
                case CommandType.Dual:
                    // Only a DualPartCommand whose InjectionPart is A yields DualA. A Dual command
                    // of any other class makes the cast null and the comparison false, so it
                    // yields DualB.
                    return (command as DualPartCommand)?.InjectionPart == InjectionPart.A ?
                           PositioningGroupType.DualA :
                           PositioningGroupType.DualB;
                default:
                    // Command types not listed here get Default.
                    return PositioningGroupType.Default;
            }
        }
    }
}
