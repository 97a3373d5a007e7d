namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
    using System.Globalization;
    using Solrato.Platform20.Common.MethodBuilderModel.Models;
    using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
    using Solrato.Platform20.Common.Positioning;
    using Solrato.Platform20.Common.Resources;
    using Solrato.Platform20.Control.Common;
    using Solrato.Platform20.Control.Configuration;

    /// <summary>
    /// Naming and group-type rules shared by both retrievers. A group name built here is the key
    /// that lets GetOrCreateGroup reuse a group.
    /// </summary>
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
            // The identifier is formatted with the invariant culture, so the group name does not
            // change with the UI culture. For example, Pause with identifier 12 gives
            // "NewGroupPause12".
            return $"{PositioningGroupsBusiness.NewGroupName}{commandType}{identifier.ToString(CultureInfo.InvariantCulture)}";
        }

        /// <summary>
        /// This is the per-command name without the identifier. For example, Predip gives
        /// "NewGroupPredip".
        /// </summary>
        public static string GetCommandTypeGroupPrefix(CommandType commandType)
        {
            return $"{PositioningGroupsBusiness.NewGroupName}{commandType}";
        }

        public static PositioningGroupType GetGeneralPositioningGroupTypeForCommand(BaseCommand command, AssayStepType assayStepType)
        {
            switch (command.CommandType)
            {
                case CommandType.AnalyteInjection:
                    // Analyte injections change group type by step. Regeneration and MethodBased
                    // steps each get their own extra-wash type.
                    if (assayStepType == AssayStepType.Regeneration)
                    {
                        return PositioningGroupType.MethodBuilderExtraWashContactTimeByRegenration;
                    }

                    if (assayStepType == AssayStepType.MethodBased)
                    {
                        return PositioningGroupType.MethodBuilderExtraWashContactTimeAnalysis;
                    }

                    return PositioningGroupType.MethodBuilderAnalyteCommands;

                case CommandType.Capture:
                    return PositioningGroupType.MethodBuilderCaptureCommands;
                case CommandType.BufferTransfer:
                    return PositioningGroupType.MethodBuilderBufferTransferCommands;
                case CommandType.GenericInjection:
                    return PositioningGroupType.MethodBuilderGenericInjectionCommands;
                case CommandType.BufferInjection:
                    return PositioningGroupType.MethodBuilderBufferInjectionCommands;
                case CommandType.FlowPath:
                    return PositioningGroupType.MethodBuilderFlowpathCommands;
                case CommandType.Predip:
                    return PositioningGroupType.MethodBuilderPredipCommands;
                case CommandType.Pause:
                    return PositioningGroupType.MethodBuilderPause;
                case CommandType.Prime:
                    return PositioningGroupType.Wash;
                case CommandType.AbaDilutionCurve:
                    return PositioningGroupType.ImmobilizationReagents;
                case CommandType.DualCommand:
                    // A DualCommand that is not a DualPartCommand, or whose part is not Surface1,
                    // falls to the second dual-injection type.
                    return (command as DualPartCommand)?.InjectionPart == InjectionPart.Surface1 ?
                           PositioningGroupType.MethodBuilderDualInjection1 :
                           PositioningGroupType.MethodBuilderDualInjection2;
                case CommandType.BarcodeScan:
                    return PositioningGroupType.MethodBuilderReagentLoading;
                case CommandType.Startup:
                case CommandType.Shutdown:
                    return PositioningGroupType.MethodBuilderStartupShutdown;
                case CommandType.ContactTime:
                    return PositioningGroupType.MethodBuilderContactTime;
                case CommandType.Comment:
                    return PositioningGroupType.MethodBuilderComment;
                default:
                    // Command types not listed here, such as Stabilize, get Undefined.
                    return PositioningGroupType.Undefined;
            }
        }
    }
}
