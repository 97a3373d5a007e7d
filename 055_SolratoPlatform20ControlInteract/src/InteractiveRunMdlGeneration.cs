/*
 * Builds instrument command text for an interactive run, either for a whole Method or for one
 * command at a time. A whole Method goes through the injected generator and gets an empty
 * tray-definition block in front. Each single command gets a new generator for its type and a new
 * AprogBuilder. They are given a parameter object with the command, the hotel position and the
 * channel cycle data, and the builder's text is returned. The dispatching overload chooses the
 * typed overload by runtime type and puts a ChangeTray line in front. Eject gives a fixed token,
 * and unknown types throw.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.MdlGeneration;
using Solrato.Platform20.Control.MdlGeneration.Commands;
using Solrato.Platform20.Control.MdlGeneration.Commands.Generators;

namespace Solrato.Platform20.Control.InteractiveRunBusiness
{
    public class InteractiveRunMdlGeneration
    {
        public InteractiveRunMdlGeneration(IMdlGenerator mdlGenerator)
        {
            // The injected generator is used only for whole-Method generation; the per-command
            // overloads create their own generators.
            InteractiveMdlGenerator = mdlGenerator ?? throw new ArgumentNullException("mdlGenerator");
        }

        private IMdlGenerator InteractiveMdlGenerator { get; }

        /// <summary>
        /// A static pass-through to MdlGenerator that needs no instance state, so callers can
        /// rewrite buffer positions without an instance.
        /// </summary>
        public static string UpdateMdlBufferPosition(string mdlCode, BufferPosition useBufferPosition, bool isBufferSelectorSupported)
        {
            return MdlGenerator.UpdateMdlBufferPosition(mdlCode, useBufferPosition, isBufferSelectorSupported);
        }

        public string GenerateMdl(Method method)
        {
            var mdl = InteractiveMdlGenerator.GenerateMdl(method, false);
            // The empty DEFINE TRAYS ... END block uses CRLF line breaks. The ChangeTray lines
            // built below end with a bare LF.
            mdl = "\r\nDEFINE TRAYS\r\nEND \r\n\r\n" + mdl;

            return mdl;
        }

        public string GenerateMdl(AnalyteCommand analyteCommand, HotelPosition hotelPosition, List<ICommandChannelCycleData> commandChannelCycleDataList, List<ConcentrationUnitSetting> concentrationUnitSettings)
        {
            // Constructed with null as its first argument and the label "Analyte". The
            // general-command overload reuses this same generic generator type with "General".
            var analyteCommandMdlGenerator = new AnalyteCommandMdlGenerator<AnalyteCommand>(null, "Analyte");
            var aprogBuilder = new AprogBuilder(analyteCommand.Id);
            // The command is also the only entry in the command list, so the output covers just
            // this command. MdlGenerator.GetConcentrationUnits resolves units for it from the
            // given settings.
            var aprogGenerationParameters = new AprogGenerationParameters<AnalyteCommand>(analyteCommand, new List<BaseCommand> { analyteCommand }, aprogBuilder, MdlGenerator.GetConcentrationUnits(analyteCommand, concentrationUnitSettings),
                new AprogGenerationInteractiveRunParameters(hotelPosition, commandChannelCycleDataList));

            analyteCommandMdlGenerator.GenerateAprog(aprogGenerationParameters);
            // The builder collects output during GenerateAprog, so its text is read only after
            // generation has finished.
            return aprogBuilder.FetchResultAsString();
        }

        public string GenerateMdl(GeneralCommand generalCommand, HotelPosition hotelPosition, List<ICommandChannelCycleData> commandChannelCycleDataList, List<ConcentrationUnitSetting> concentrationUnitSettings)
        {
            // GeneralCommand has no generator of its own here; it goes through
            // AnalyteCommandMdlGenerator with the "General" label.
            var generalCommandMdlGenerator = new AnalyteCommandMdlGenerator<GeneralCommand>(null, "General");
            var aprogBuilder = new AprogBuilder(generalCommand.Id);
            var aprogGenerationParameters = new AprogGenerationParameters<GeneralCommand>(generalCommand, new List<BaseCommand> { generalCommand }, aprogBuilder, MdlGenerator.GetConcentrationUnits(generalCommand, concentrationUnitSettings),
                new AprogGenerationInteractiveRunParameters(hotelPosition, commandChannelCycleDataList));

            generalCommandMdlGenerator.GenerateAprog(aprogGenerationParameters);
            return aprogBuilder.FetchResultAsString();
        }

        public string GenerateMdl(RegenerationCommand regenerationCommand, HotelPosition hotelPosition, List<ICommandChannelCycleData> commandChannelCycleDataList)
        {
            var regenerationCommandMdlGenerator = new RegenerationCommandMdlGenerator(null);
            var aprogBuilder = new AprogBuilder(regenerationCommand.Id);
            // Regeneration takes no concentration settings and passes null for the units argument;
            // the wash overload does the same.
            var aprogGenerationParameters = new AprogGenerationParameters<RegenerationCommand>(regenerationCommand, new List<BaseCommand> { regenerationCommand }, aprogBuilder, null,
                new AprogGenerationInteractiveRunParameters(hotelPosition, commandChannelCycleDataList));

            regenerationCommandMdlGenerator.GenerateAprog(aprogGenerationParameters);
            return aprogBuilder.FetchResultAsString();
        }

        public string GenerateMdl(EjectTrayCommand ejectTrayCommand)
        {
            // The command's contents are ignored; every eject produces the same fixed token.
            return "ReturnTray";
        }

        public string GenerateMdl(EnhancementCommand enhancementCommand, HotelPosition hotelPosition, List<ICommandChannelCycleData> commandChannelCycleDataList, List<ConcentrationUnitSetting> concentrationUnitSettings)
        {
            var enhancementMdlGenerator = new EnhancementCommandMdlGenerator(null);
            var aprogBuilder = new AprogBuilder(enhancementCommand.Id);
            var aprogGenerationParameters = new AprogGenerationParameters<EnhancementCommand>(enhancementCommand, new List<BaseCommand> { enhancementCommand }, aprogBuilder, MdlGenerator.GetConcentrationUnits(enhancementCommand, concentrationUnitSettings),
                new AprogGenerationInteractiveRunParameters(hotelPosition, commandChannelCycleDataList));

            enhancementMdlGenerator.GenerateAprog(aprogGenerationParameters);
            return aprogBuilder.FetchResultAsString();
        }

        public string GenerateMdl(CaptureCommand captureCommand, HotelPosition hotelPosition, List<ICommandChannelCycleData> commandChannelCycleDataList, List<ConcentrationUnitSetting> concentrationUnitSettings)
        {
            var captureMdlGenerator = new CaptureCommandMdlGenerator(null);
            var aprogBuilder = new AprogBuilder(captureCommand.Id);
            var aprogGenerationParameters = new AprogGenerationParameters<CaptureCommand>(captureCommand, new List<BaseCommand> { captureCommand }, aprogBuilder, MdlGenerator.GetConcentrationUnits(captureCommand, concentrationUnitSettings),
                new AprogGenerationInteractiveRunParameters(hotelPosition, commandChannelCycleDataList));

            captureMdlGenerator.GenerateAprog(aprogGenerationParameters);
            return aprogBuilder.FetchResultAsString();
        }

        public string GenerateMdl(WashCommand washCommand, HotelPosition hotelPosition, List<ICommandChannelCycleData> commandChannelCycleDataList)
        {
            var washGenerator = new WashCommandMdlGenerator(null);
            var aprogBuilder = new AprogBuilder(washCommand.Id);
            // position and commandCycleDataList can be null here when the dispatcher has no
            // position for a wash.
            var aprogGenerationParameters = new AprogGenerationParameters<WashCommand>(washCommand, new List<BaseCommand> { washCommand }, aprogBuilder, null, new AprogGenerationInteractiveRunParameters(hotelPosition, commandChannelCycleDataList));

            washGenerator.GenerateAprog(aprogGenerationParameters);
            return aprogBuilder.FetchResultAsString();
        }

        /// <summary>
        /// Matches the runtime type with "as" casts in a fixed order: general, analyte,
        /// regeneration, eject, enhancement, capture, wash. If one of these types derived from an
        /// earlier one, the earlier branch would win. A null command matches none and reaches the
        /// throw.
        /// </summary>
        public string GenerateMdl(BaseCommand command, HotelPosition position, string leftPlateName, string rightPlateName, CommandCycleData commandCycleData, List<ConcentrationUnitSetting> concentrationUnitSettings)
        {
            string mdl;
            var generalCommand = command as GeneralCommand;
            if (generalCommand != null)
            {
                // Only the channels of the first Injection row in the cycle data are used. In this
                // branch position and commandCycleData must both be non-null.
                mdl = GenerateMdl(generalCommand, position, commandCycleData.GetFirstRowOfType(PositionRowType.Injection).Channels, concentrationUnitSettings);
                // The tray number is 1-based, so TrayIndex 0 gives "ChangeTray 1 " in front of the
                // command text.
                return GenerateChangeTray(leftPlateName, rightPlateName, position.TrayIndex + 1) + mdl;
            }
            var analyteCommand = command as AnalyteCommand;
            if (analyteCommand != null)
            {
                mdl = GenerateMdl(analyteCommand, position, commandCycleData.GetFirstRowOfType(PositionRowType.Injection).Channels, concentrationUnitSettings);
                return GenerateChangeTray(leftPlateName, rightPlateName, position.TrayIndex + 1) + mdl;
            }
            var regenerationCommand = command as RegenerationCommand;
            if (regenerationCommand != null)
            {
                mdl = GenerateMdl(regenerationCommand, position, commandCycleData.GetFirstRowOfType(PositionRowType.Injection).Channels);
                return GenerateChangeTray(leftPlateName, rightPlateName, position.TrayIndex + 1) + mdl;
            }
            var ejectTrayCommand = command as EjectTrayCommand;
            if (ejectTrayCommand != null)
            {
                // Eject reads neither position nor cycle data, so both may be null, and no
                // ChangeTray line is added.
                return GenerateMdl(ejectTrayCommand);
            }
            var enhancementCommand = command as EnhancementCommand;
            if (enhancementCommand != null)
            {
                mdl = GenerateMdl(enhancementCommand, position, commandCycleData.GetFirstRowOfType(PositionRowType.Injection).Channels, concentrationUnitSettings);
                return GenerateChangeTray(leftPlateName, rightPlateName, position.TrayIndex + 1) + mdl;
            }
            var captureCommand = command as CaptureCommand;
            if (captureCommand != null)
            {
                mdl = GenerateMdl(captureCommand, position, commandCycleData.GetFirstRowOfType(PositionRowType.Injection).Channels, concentrationUnitSettings);
                return GenerateChangeTray(leftPlateName, rightPlateName, position.TrayIndex + 1) + mdl;
            }
            var washCommand = command as WashCommand;
            if (washCommand != null)
            {
                // Wash is the only branch that checks for a null position.
                if (position != null)
                {
                    mdl = GenerateMdl(washCommand, position, commandCycleData.GetFirstRowOfType(PositionRowType.Injection).Channels);
                    return GenerateChangeTray(leftPlateName, rightPlateName, position.TrayIndex + 1) + mdl;
                }
                // With no position, there is no ChangeTray prefix and no channel list.
                // commandCycleData is not read at all, so it may also be null.
                return GenerateMdl(washCommand, null, null);
            }

            // Reached for any type not listed above, and for a null command.
            throw new ArgumentException("Command type is not (yet) supported", "command");
        }

        private string GenerateChangeTray(string leftPlateName, string rightPlateName, int trayNumber)
        {
            // Example: trayNumber 2, leftPlateName "A" and rightPlateName null give "ChangeTray 2
            // -LA \n".
            string strMdl = "ChangeTray " + trayNumber + " ";

            // A plate name that is null is left out completely, so its flag is not written either.
            if (leftPlateName != null)
            {
                strMdl += "-L" + leftPlateName + " ";
            }

            if (rightPlateName != null)
            {
                strMdl += "-R" + rightPlateName + " ";
            }

            strMdl += "\n";
            return strMdl;
        }

        #region Generate specific method lines

        public string NewCycleMdl(string stepName)
        {
            // stepName is placed as-is inside the second quoted field; "Cycle 3" gives APROG
            // "Analysis_1" "Cycle 3".
            return "APROG     \"Analysis_1\" \"" + stepName + "\"";
        }

        #endregion
    }
}
