/*
 * Builds the concrete command object for a command type and attaches it to the owning method's
 * settings. The internal CreateCommand constructs the command through the private type switch. It
 * then gives the command the method's instrument configuration wrapper and a positioning group
 * obtained from the method's positioning settings, keyed by the command type name, the command's
 * name-and-id and the group type from GetPositioningGroupTypeForCommand. A dual command has its
 * part A command configured the same way first, and an Aba command also receives the flanking
 * solution group.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;
using System;

namespace Solrato.Platform20.Common.MethodBuilderModel.Factory
{
    
    /// <summary>
    /// Creates command objects
    /// </summary>
    public static class CommandFactory
    {
        /// <summary>
        /// The assay step type only matters for analyte commands, where it selects the calibration
        /// or channel normalization group type; other command types ignore it.
        /// </summary>
        internal static BaseCommand CreateCommand(Method method, CommandType type, string name, int nameIdentifier, AssayStepType assayStepType)
        {
            BaseCommand newCommand = CreateCommand(type, name, nameIdentifier);
            // Part A of a dual command needs its own wrapper and positioning group. It is checked
            // as a DualPartACommand, so it maps to DualA, while the outer dual command falls
            // through to DualB.
            if (newCommand is DualCommand command)
            {
                command.DualPartACommand.InstrumentCommandConfigurationWrapper = method.InstrumentCommandConfigurationWrapper;
                // Part A is registered under the outer command's type name but with its own
                // name-and-id, so its group is requested separately from the outer command's
                // group.
                command.DualPartACommand.PositioningGroup = method.PositioningSettings.GroupForCommand(
                    newCommand.CommandType.ToString(), command.DualPartACommand.NameAndIdForGroup(),
                    GetPositioningGroupTypeForCommand(command.DualPartACommand, assayStepType));
            }

            // Every command, dual or not, gets a group and the method's wrapper here, after any
            // part A setup above.
            newCommand.PositioningGroup = method.PositioningSettings.GroupForCommand(newCommand.CommandType.ToString(),
                newCommand.NameAndIdForGroup(),
                GetPositioningGroupTypeForCommand(newCommand, assayStepType));
            newCommand.InstrumentCommandConfigurationWrapper = method.InstrumentCommandConfigurationWrapper;

            if (newCommand is AbaCommand abaCommand)
            {
                // Only Aba commands use a flanking solution group, and it comes from the method's
                // positioning settings, not from the command's name.
                abaCommand.FlankingSolutionGroup = method.PositioningSettings.GroupForFlankingSolution();
            }

            return newCommand;
        }

        /// <summary>
        /// Maps a command to the kind of positioning group it belongs to. Most command types map
        /// one-to-one; Analyte and Dual need extra input to choose.
        /// </summary>
        public static PositioningGroupType GetPositioningGroupTypeForCommand(BaseCommand command,
            AssayStepType assayStepType)
        {
            switch (command.CommandType)
            {
                case CommandType.Analyte:
                    // For example, an analyte command in a Calibration step gets
                    // AnalyteCalibration, in a ChannelNormalization step
                    // AnalyteChannelNormalization, and in any other step plain Analyte.
                    if (assayStepType == AssayStepType.Calibration)
                    {
                        return PositioningGroupType.AnalyteCalibration;
                    }

                    if (assayStepType == AssayStepType.ChannelNormalization)
                    {
                        return PositioningGroupType.AnalyteChannelNormalization;
                    }

                    return PositioningGroupType.Analyte;
                case CommandType.Capture:
                    return PositioningGroupType.Capture;
                case CommandType.CarryOverControl:
                    return PositioningGroupType.CarryOver;
                case CommandType.Enhancement:
                    return PositioningGroupType.Enhancement;
                case CommandType.General:
                    return PositioningGroupType.General;
                case CommandType.Regeneration:
                    return PositioningGroupType.Regeneration;
                case CommandType.SingleCycleKinetics:
                    return PositioningGroupType.SingleCycleKinetics;
                case CommandType.SolventCorrectionClassic:
                    return PositioningGroupType.SolventCorrection;
                case CommandType.Wash:
                    return PositioningGroupType.Wash;
                case CommandType.Aba:
                    return PositioningGroupType.AbaSolution;
                case CommandType.Dual:
                    // Dual commands are told apart by runtime type: the part A object gets DualA,
                    // and any other object whose type is Dual gets DualB.
                    if (command is DualPartACommand)
                    {
                        return PositioningGroupType.DualA;
                    }

                    return PositioningGroupType.DualB;
                // Wait and any other type without a group fall back to Default.
                default:
                    return PositioningGroupType.Default;
            }
        }

        /// <summary>
        /// Each case passes the same name and identifier to the matching command class. Wait is
        /// constructed here even though GetPositioningGroupTypeForCommand gives it the Default
        /// group.
        /// </summary>
        private static BaseCommand CreateCommand(CommandType type, string name, int nameIdentifier)
        {
            switch (type)
            {
                case CommandType.Capture:
                    return new CaptureCommand(name, nameIdentifier);

                case CommandType.CarryOverControl:
                    return new CarryOverCommand(name, nameIdentifier);

                case CommandType.Enhancement:
                    return new EnhancementCommand(name, nameIdentifier);

                case CommandType.General:
                    return new GeneralCommand(name, nameIdentifier);

                case CommandType.Regeneration:
                    return new RegenerationCommand(name, nameIdentifier);

                case CommandType.Analyte:
                    return new AnalyteCommand(name, nameIdentifier);

                case CommandType.SingleCycleKinetics:
                    return new SingleCycleKineticsCommand(name, nameIdentifier);

                case CommandType.SolventCorrectionClassic:
                    return new SolventCorrectionClassicCommand(name, nameIdentifier);

                case CommandType.Wait:
                    return new WaitCommand(name, nameIdentifier);

                case CommandType.Wash:
                    return new WashCommand(name, nameIdentifier);

                case CommandType.Aba:
                    return new AbaCommand(name, nameIdentifier);

                case CommandType.Dual:
                    return new DualCommand(name, nameIdentifier);

                default:
                    // An unmapped command type fails here, before the internal overload touches
                    // the method's settings.
                    throw new ArgumentException("Unknown command type.");
            }
        }
    }
}
