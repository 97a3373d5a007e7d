/*
 * Converts a run-type method template, and the method stored in it, between the 1-needle and
 * 8-needle instrument families. ConvertMethodTemplate clones the template, reads its method from
 * the definition, passes it to ConvertMethod with the opposite family, then stores the result back
 * and replaces the supported instrument types. ConvertMethod edits a reloaded copy: it resets
 * channels, flow cells, plate and positioning settings and command flow paths, removes steps,
 * commands and pre-wash flags the target family does not take, rebuilds cycles and caps the data
 * collection rate. It collects one user-facing line per kind of change into the returned message.
 * The first included configuration of the target family supplies the needle count, rack
 * definitions and command factory used throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodBuilderModel.FlowCellUpdater;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    public class MethodFamilyConverter
    {
        /// <summary>
        /// Only IsConvertPossible, ConvertMethod and CreateActiveConfigurations read these; they
        /// supply per-instrument-type settings and configurations for the target family.
        /// </summary>
        private readonly IInstrumentConfigurations _instrumentConfigurations;
        private readonly FullSystemConfigurations _fullSystemConfigurations;
        private readonly IInstrumentTypeSettings _instrumentTypeSettings;

        public MethodFamilyConverter(IInstrumentConfigurations instrumentConfigurations, FullSystemConfigurations fullSystemConfigurations, IInstrumentTypeSettings instrumentTypeSettings)
        {
            _instrumentConfigurations = instrumentConfigurations;
            _fullSystemConfigurations = fullSystemConfigurations;
            _instrumentTypeSettings = instrumentTypeSettings;
        }

        /// <summary>
        /// Checks if the method can be converted to the other method family.
        /// </summary>
        public bool IsConvertPossible(MethodTemplate methodTemplate)
        {
            // The source family is taken from the supported types, defaulting to 8-needle when
            // that list is null, and then flipped. Any value other than 1-needle maps to 1-needle,
            // so a 1-needle template targets 8-needle and every other case targets 1-needle.
            InstrumentTypeFamily instrumentTypeFamily = (methodTemplate.SupportedInstrumentTypes?.Select(t => t.InstrumentType).ToInstrumentTypeFamily() ?? InstrumentTypeFamily.Solrato8Needle) == InstrumentTypeFamily.Solrato1Needle ?
                InstrumentTypeFamily.Solrato8Needle : InstrumentTypeFamily.Solrato1Needle;

            // Conversion is possible only when the settings include at least one instrument type
            // of the target family, which also guards the First() call in ConvertMethod.
            return _instrumentTypeSettings.IncludedInstrumentTypes(instrumentTypeFamily).Any();
        }

        public MethodTemplate ConvertMethodTemplate(MethodTemplate methodTemplateToConvert, out string message)
        {
            // Only MethodRun templates are accepted; others throw before anything is cloned.
            if (methodTemplateToConvert.MethodTemplateType != MethodTemplateType.MethodRun)
            {
                throw new InvalidOperationException("Only MethodRun type is supported.");
            }

            // All later edits go to the object returned by Clone, not to methodTemplateToConvert.
            MethodTemplate newMethodTemplate = MethodTemplateFactory.Clone(methodTemplateToConvert);

            // A null supported-types list counts as 8-needle, so such a template is converted to
            // 1-needle.
            InstrumentTypeFamily convertFromInstrumentTypeFamily = methodTemplateToConvert.SupportedInstrumentTypes?.Select(t => t.InstrumentType).ToInstrumentTypeFamily() ??
                InstrumentTypeFamily.Solrato8Needle;

            // None is rejected here because the target family is derived by flipping the source
            // family.
            if (convertFromInstrumentTypeFamily == InstrumentTypeFamily.None)
            {
                throw new InvalidOperationException("A unique instrument type family must be selected.");
            }

            // The method itself lives in the template's Definition and must be read with
            // PersistHandler before it can be converted, then written back after.
            Method methodToConvert = PersistHandler.GetMethod(newMethodTemplate.Definition);

            // The target is always the opposite family of the source.
            Method newMethod = ConvertMethod(methodToConvert,
                convertFromInstrumentTypeFamily == InstrumentTypeFamily.Solrato1Needle ? InstrumentTypeFamily.Solrato8Needle : InstrumentTypeFamily.Solrato1Needle,
                out message);

            newMethodTemplate.Definition = PersistHandler.Persist(newMethod);

            var newSupportedInstrumentTypeMethodTemplates = new List<InstrumentTypeMethodTemplate>();

            // The supported types are replaced, not merged: a 1-needle source gets the two 8K
            // types, and any other source gets the three 1-series types.
            if (convertFromInstrumentTypeFamily == InstrumentTypeFamily.Solrato1Needle)
            {
                newSupportedInstrumentTypeMethodTemplates.AddRange(new[]
                {
                    new InstrumentTypeMethodTemplate { InstrumentType = InstrumentType.Solrato8K },
                    new InstrumentTypeMethodTemplate {InstrumentType = InstrumentType.Solrato8KPlus }
                });
            }
            else
            {
                newSupportedInstrumentTypeMethodTemplates.AddRange(new[]
                {
                    new InstrumentTypeMethodTemplate { InstrumentType = InstrumentType.Solrato1K },
                    new InstrumentTypeMethodTemplate { InstrumentType = InstrumentType.Solrato1KPlus },
                    new InstrumentTypeMethodTemplate { InstrumentType = InstrumentType.Solrato1SPlus }
                });
            }

            newMethodTemplate.SupportedInstrumentTypes = newSupportedInstrumentTypeMethodTemplates;

            return newMethodTemplate;
        }

        /// <summary>
        /// Callers pass the target family explicitly. The out message is the empty string when no
        /// change needed reporting, and otherwise a header line followed by one bullet line per
        /// change.
        /// </summary>
        public Method ConvertMethod(Method methodToConvert, InstrumentTypeFamily convertToInstrumentTypeFamily, out string message)
        {
            // First() throws when the settings include no instrument type of the target family.
            var activeConfigurations = CreateActiveConfigurations(_instrumentTypeSettings, convertToInstrumentTypeFamily);
            var firstActiveConfiguration = activeConfigurations.Included.First();

            // newMethod is obtained by persisting methodToConvert and reading it back; every edit
            // below goes to newMethod, while methodToConvert is only read.
            Method newMethod = PersistHandler.GetMethod(PersistHandler.Persist(methodToConvert));

            var messages = new List<string>();

            // Both command lists are taken before any command is removed, so oldAllCommands keeps
            // the source flow paths used for the flow-cell conversion and for the change messages.
            List<BaseCommand> oldAllCommands = methodToConvert.AllStepsRecursively().SelectMany(x => x.CycleTemplate.CommandList).ToList();
            List<BaseCommand> allCommands = newMethod.AllStepsRecursively().SelectMany(x => x.CycleTemplate.CommandList).ToList();

            newMethod.ChannelSelections.Clear();

            var channelSelectionForAll = new List<ChannelSelection>();
            // One channel per needle, numbered from 1 and all selected; for example, 8 needles
            // give channels 1 to 8.
            for (int i = 1; i <= firstActiveConfiguration.SystemConfiguration.Capabilities.Needles.NumberOfNeedles; i++)
            {
                channelSelectionForAll.Add(new ChannelSelection(i, true));
            }

            newMethod.ChannelSelections.AddRange(channelSelectionForAll);

            // Every step gets the full channel set.
            foreach (AssayStep assayStep in newMethod.AllStepsRecursively())
            {
                assayStep.ChannelSelections.Clear();
                assayStep.ChannelSelections.AddRange(channelSelectionForAll);
            }

            // Concentration units are aligned before flow cells and plates are reset; this step
            // only acts when the target is 1-needle.
            UpdateCommandConcentrationUnitType(convertToInstrumentTypeFamily, newMethod);
            // Flow cells are fixed to 1 and 2 with reference cell 1, and that list becomes the new
            // flow cell set passed to ConvertCommandFlowCells.
            SetUsedFlowCells(newMethod);
            List<int> newUseFlowCells = newMethod.UseFlowCells;

            SetPlateDefinitions(firstActiveConfiguration, newMethod);
            // Flow cells are converted before UpdateAbaAndDualCommands, which afterwards sets Dual
            // commands to both flow cells when the target is 8-needle.
            ConvertCommandFlowCells(convertToInstrumentTypeFamily, methodToConvert, newMethod, oldAllCommands, newUseFlowCells, allCommands);
            UpdateAbaAndDualCommands(allCommands, oldAllCommands, convertToInstrumentTypeFamily, messages);

            bool polyChanged = false;
            bool injectAndEluteChanged = false;
            bool dualPrewashRemoved = false;
            bool abaPrewashRemoved = false;
            bool channelNormalizationRemoved = false;

            // ToList lets steps be removed while looping. The loop visits top-level steps and
            // their direct children with the same checks.
            foreach (AssayStep assayStep in newMethod.AssaySteps.ToList())
            {
                // Channel normalization steps are dropped only when the target is 1-needle;
                // continue skips the command checks and cycle rebuild for the removed step.
                if (convertToInstrumentTypeFamily == InstrumentTypeFamily.Solrato1Needle && assayStep.AssayStepType == AssayStepType.ChannelNormalization)
                {
                    newMethod.AssaySteps.RemoveStep(assayStep);
                    channelNormalizationRemoved = true;
                    continue;
                }

                // Poly and InjectAndElute commands are removed only when the target is 8-needle,
                // and pre-wash is cleared from Dual and ABA commands only in that case; the flags
                // record whether anything changed.
                if (CheckAndRemoveCommand(convertToInstrumentTypeFamily, CommandType.Poly, assayStep))
                {
                    polyChanged = true;
                }

                if (CheckAndRemoveCommand(convertToInstrumentTypeFamily, CommandType.InjectAndElute, assayStep))
                {
                    injectAndEluteChanged = true;
                }

                if (CheckAndRemovePreWashFromCommandType(convertToInstrumentTypeFamily, CommandType.Dual, assayStep))
                {
                    dualPrewashRemoved = true;
                }

                if (CheckAndRemovePreWashFromCommandType(convertToInstrumentTypeFamily, CommandType.Aba, assayStep))
                {
                    abaPrewashRemoved = true;
                }

                // Cycles are rebuilt from scratch, with one data row for each step, so
                // that cycle rows no longer refer to removed commands or old settings.
                assayStep.RemoveAllCycles();
                assayStep.AddCycleDataRow();

                foreach (AssayStep childStep in assayStep.ChildSteps.ToList())
                {
                    if (convertToInstrumentTypeFamily == InstrumentTypeFamily.Solrato1Needle && childStep.AssayStepType == AssayStepType.ChannelNormalization)
                    {
                        assayStep.ChildSteps.RemoveStep(childStep);
                        channelNormalizationRemoved = true;
                        continue;
                    }

                    if (CheckAndRemoveCommand(convertToInstrumentTypeFamily, CommandType.Poly, childStep))
                    {
                        polyChanged = true;
                    }

                    if (CheckAndRemoveCommand(convertToInstrumentTypeFamily, CommandType.InjectAndElute, childStep))
                    {
                        injectAndEluteChanged = true;
                    }

                    if (CheckAndRemovePreWashFromCommandType(convertToInstrumentTypeFamily, CommandType.Dual, childStep))
                    {
                        dualPrewashRemoved = true;
                    }

                    if (CheckAndRemovePreWashFromCommandType(convertToInstrumentTypeFamily, CommandType.Aba, childStep))
                    {
                        abaPrewashRemoved = true;
                    }

                    childStep.RemoveAllCycles();
                    childStep.AddCycleDataRow();
                }
            }

            // Each kind of change adds one message, however many steps or commands it affected.
            if (channelNormalizationRemoved)
            {
                messages.Add("The Channel normalization step has been removed from the method.");
            }

            if (polyChanged)
            {
                messages.Add("The Poly command has been removed from the method.");
            }

            if (injectAndEluteChanged)
            {
                messages.Add("The Inject and elute command has been removed from the method.");
            }

            if (dualPrewashRemoved)
            {
                messages.Add("Pre-wash in Dual command was removed from the method.");
            }

            if (abaPrewashRemoved)
            {
                messages.Add("Pre-wash in ABA command was removed from the method.");
            }

            // Positioning groups are rebuilt after all removals so that they match only the
            // commands that remain.
            UpdateCommandPositioningGroups(newMethod, firstActiveConfiguration.MethodBuilderInstrumentConfiguration.CommandFactories.MethodBuilderConfiguration);

            // If no included configuration supports the current rate, the highest rate offered by
            // any included configuration is used. For example, a 100 Hz method with configurations
            // offering {10, 40} and {10} becomes 40 Hz.
            if (!activeConfigurations.Included.Any(configuration => configuration.SystemConfiguration.Capabilities.DataCollectionRates.Any(x => x == newMethod.DataCollectionRate)))
            {
                int fallbackDataCollectionRate = activeConfigurations.Included.SelectMany(x => x.SystemConfiguration.Capabilities.DataCollectionRates).Max();
                messages.Add($"Data collection rate was reduced from {newMethod.DataCollectionRate} Hz to {fallbackDataCollectionRate} Hz.");
                newMethod.DataCollectionRate = fallbackDataCollectionRate;
            }

            if (messages.Any())
            {
                // The header names the target series, and each message follows on a new line with
                // a bullet.
                string converMessage = convertToInstrumentTypeFamily == InstrumentTypeFamily.Solrato8Needle ?
                    "The following changes were done to adapt the method for Solrato 8 series:" :
                    "The following changes were done to adapt the method for Solrato 1 series:";

                foreach (string resMessage in messages)
                {
                    converMessage += Environment.NewLine + "• " + resMessage;
                }
                message = converMessage;
            }
            else
            {
                message = string.Empty;
            }

            return newMethod;
        }

        /// <summary>
        /// Existing groups are cleared first, then the command factory assigns groups for every
        /// command and child command in every step.
        /// </summary>
        private static void UpdateCommandPositioningGroups(Method method, ICommandFactory commandFactory)
        {
            method.PositioningSettings.Groups.Clear();
            foreach (var assayStep in method.AllStepsRecursively())
            {
                foreach (var baseCommand in assayStep.CycleTemplate.FetchCommandsAndChildCommands())
                {
                    commandFactory.SetCommandPositioningGroups(baseCommand, method, assayStep);
                }
            }
        }

        /// <summary>
        /// Applies only to a 1-needle target. If every non-Poly concentration setting uses the same
        /// unit, the Poly setting takes that unit; for example, all non-Poly in nM turns a Poly
        /// setting in µM into nM. Mixed units, no non-Poly settings or no Poly setting leave
        /// everything unchanged.
        /// </summary>
        private static void UpdateCommandConcentrationUnitType(InstrumentTypeFamily convertToInstrumentTypeFamily, Method newMethod)
        {
            if (convertToInstrumentTypeFamily == InstrumentTypeFamily.Solrato1Needle)
            {
                ConcentrationUnitSetting firstConcentrationSetting = newMethod.ConcentrationUnitSettings.FirstOrDefault(x => x.CommandType != CommandType.Poly);

                if (firstConcentrationSetting != null)
                {
                    // check if other concentration units are equal
                    bool sameUnit = newMethod.ConcentrationUnitSettings.Where(x => x.CommandType != CommandType.Poly).All(y => y.ConcentrationUnitType == firstConcentrationSetting.ConcentrationUnitType);
                    if (sameUnit)
                    {
                        ConcentrationUnitSetting importConcentrationSetting = newMethod.ConcentrationUnitSettings.FirstOrDefault(x => x.CommandType == CommandType.Poly);

                        if (importConcentrationSetting != null)
                        {
                            importConcentrationSetting.ConcentrationUnitType = firstConcentrationSetting.ConcentrationUnitType;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only on an 8-needle target: removes every command of the given type from the step's
        /// command list and returns true if at least one was removed. ToList takes a snapshot so
        /// removal does not disturb the enumeration.
        /// </summary>
        private static bool CheckAndRemoveCommand(InstrumentTypeFamily convertToInstrumentTypeFamily, CommandType commandType, AssayStep assayStep)
        {
            bool removedCommand = false;

            if (convertToInstrumentTypeFamily == InstrumentTypeFamily.Solrato8Needle)
            {
                foreach (BaseCommand baseCommand in assayStep.CycleTemplate.CommandList.Where(x => x.CommandType == commandType).ToList())
                {
                    removedCommand = true;
                    assayStep.CycleTemplate.RemoveCommand(baseCommand, true);
                }
            }

            return removedCommand;
        }

        /// <summary>
        /// For any target other than 1-needle, PreWash is cleared on every command of the given
        /// type; the result is true only if at least one of them had PreWash set.
        /// </summary>
        private static bool CheckAndRemovePreWashFromCommandType(InstrumentTypeFamily convertToInstrumentTypeFamily, CommandType commandType, AssayStep assayStep)
        {
            bool removedCommand = false;
            if (convertToInstrumentTypeFamily == InstrumentTypeFamily.Solrato1Needle)
            {
                return false;
            }

            foreach (BaseCommand baseCommand in assayStep.CycleTemplate.CommandList.Where(x => x.CommandType == commandType).ToList())
            {
                if (baseCommand.PreWash)
                {
                    removedCommand = true;
                }

                baseCommand.PreWash = false;
            }

            return removedCommand;
        }

        /// <summary>
        /// Fast path for an 8-needle target when every source command uses one and the same single
        /// flow cell. All new commands then go to flow cell 2 if that cell is even, else 1; for
        /// example, cell 3 gives 1 and cell 4 gives 2. Every other case goes through the general
        /// flow-cell updater.
        /// </summary>
        private static void ConvertCommandFlowCells(InstrumentTypeFamily convertToInstrumentTypeFamily,
            Method methodToConvert, Method newMethod, List<BaseCommand> oldAllCommands, List<int> newUseFlowCells, List<BaseCommand> newAllCommands)
        {
            if (convertToInstrumentTypeFamily == InstrumentTypeFamily.Solrato8Needle &&
                AreAllCommandsInTheSameFlowCell(oldAllCommands))
            {
                // oldAllCommands is non-empty here, because AreAllCommandsInTheSameFlowCell
                // returns false for an empty list.
                int firstFlowCell = oldAllCommands.First().FlowPathValue.FlowCellsInOrder.First();

                int newFlowCell = firstFlowCell % 2 == 0 ? 2 : 1;

                newAllCommands.ForEach(c => { c.FlowPathValue = new FlowPathValue(newFlowCell); });
                return;
            }

            UpdateCommandFlowCells(methodToConvert, newMethod, oldAllCommands, newUseFlowCells, newAllCommands);
        }

        private static void UpdateCommandFlowCells(Method methodToConvert, Method newMethod, List<BaseCommand> oldAllCommands, List<int> newUseFlowCells,
            List<BaseCommand> newAllCommands)
        {
            // Each step and child step of the new method is wrapped with a NullCaptureAdder before
            // being handed to the updater.
            var assayStepAndCaptureAdderList = MethodBuilderFlowCellUpdater.GetAllStepsAndChildren(newMethod)
                .Select(a => new AssayStepAndCaptureAdder(a, new NullCaptureAdder())).ToList();

            // The updater gets the source method's use and reference flow cells and commands next
            // to the new method's, so it can map each command's flow path from the old set to the
            // new one.
            MethodBuilderFlowCellUpdater.UpdateCommandFlowCells(methodToConvert.UseFlowCells, methodToConvert.ReferenceFlowCells, oldAllCommands, newUseFlowCells,
                newMethod.ReferenceFlowCells, newAllCommands, assayStepAndCaptureAdderList, false);
        }

        /// <summary>
        /// True only for a non-empty list in which every command has exactly one flow cell, equal
        /// to the first command's; commands with two cells, or with different single cells, give
        /// false.
        /// </summary>
        private static bool AreAllCommandsInTheSameFlowCell(List<BaseCommand> allCommands)
        {
            if (allCommands.Any() && allCommands.All(x => x.FlowPathValue.FlowCellsInOrder.Length == 1 &&
                                                          x.FlowPathValue.FlowCellsInOrder.SequenceEqual(allCommands.First().FlowPathValue.FlowCellsInOrder)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Positioning is reset to automatic, with no excluded positions and both series-placement
        /// flags on. One plate definition is made for each plate position on every tray, named
        /// after the rack definition of that position's first allowed rack id.
        /// PlateHelper.FixPlateNames processes the list before it is assigned.
        /// </summary>
        private static void SetPlateDefinitions(MethodBuilderConfiguration firstActiveConfiguration, Method newMethod)
        {
            RackDefinitions rackDefinitions = firstActiveConfiguration.SystemConfiguration.RackConfiguration.RackDefinitions;
            newMethod.PositioningSettings.ExcludedPositions = new List<HotelPosition>();
            newMethod.PositioningSettings.PositioningMode = PositioningMode.AutoPosition;
            newMethod.PositioningSettings.PositionSeriesInDifferentRowsOrColumns = true;
            newMethod.PositioningSettings.PreventSplitOfConcentrationSeries = true;
            var plateDefinitions = firstActiveConfiguration.SystemConfiguration.Capabilities.HotelCapabilities.TrayCapabilities
                .SelectMany(tray => tray.PlatePositions)
                .Select(plate => new PlateDefinition
                {
                    PlateType = rackDefinitions.GetDefinition(plate.AllowedRackIds.First()).Name
                }).ToList();

            firstActiveConfiguration.MethodBuilderInstrumentConfiguration.PlateHelper.FixPlateNames(plateDefinitions);

            newMethod.PositioningSettings.PlateDefinitions = plateDefinitions;
        }

        private static void SetUsedFlowCells(Method newMethod)
        {
            // Fixed values regardless of the source method's flow cells.
            newMethod.UseFlowCells = new List<int> { 1, 2 };
            newMethod.ReferenceFlowCells = new List<int> { 1 };
        }

        /// <summary>
        /// Convert options in A-B-A and Dual commands
        /// </summary>
        private static void UpdateAbaAndDualCommands(List<BaseCommand> allCommands, List<BaseCommand> oldAllCommands, InstrumentTypeFamily convertToInstrumentTypeFamily, List<string> messages)
        {
            var abaCommands = allCommands.Where(x => x.CommandType == CommandType.Aba).ToList();
            var dualCommands = allCommands.Where(x => x.CommandType == CommandType.Dual).ToList();

            // For a 1-needle target, ABA flanking and Dual flow paths are no longer fixed. A
            // message is added if any source ABA command used a single flow cell.
            if (convertToInstrumentTypeFamily == InstrumentTypeFamily.Solrato1Needle)
            {
                abaCommands.ForEach(x => { x.IsFixedFlankingFlowPathValue = false; });
                dualCommands.ForEach(x => { x.IsFixedFlowPathValue = false; });

                if (oldAllCommands.Where(x => x.CommandType == CommandType.Aba).Any(x => x.FlowPathValue.FlowCellsInOrder.Length == 1))
                {
                    messages.Add("Flow path for injections A of A-B-A commands was changed to single flow cell.");
                }
            }
            else
            {
                // For an 8-needle target, messages are based on the source commands. A Dual with
                // other than two cells, for example [1] or [1, 2, 3], or an ABA with one cell each
                // add a message.
                if (oldAllCommands.Where(x => x.CommandType == CommandType.Dual).Any(x => x.FlowPathValue.FlowCellsInOrder.Length != 2))
                {
                    messages.Add("Flow path for Dual commands was changed to both flow cells.");
                }

                if (oldAllCommands.Where(x => x.CommandType == CommandType.Aba).Any(x => x.FlowPathValue.FlowCellsInOrder.Length == 1))
                {
                    messages.Add("Flow path for injections A in A-B-A commands was changed to both flow cells.");
                }

                // Then ABA flanking and Dual flow paths are marked fixed, and every Dual is set to
                // flow cells 1 and 2.
                abaCommands.ForEach(x => { x.IsFixedFlankingFlowPathValue = true; });
                dualCommands.ForEach(x => { x.IsFixedFlowPathValue = true; });
                dualCommands.ForEach(x => { x.FlowPathValue = new FlowPathValue(1, 2); });
            }
        }

        /// <summary>
        /// Splits the family's instrument types into those the settings include and the rest. For
        /// each type it loads the instrument configuration and the full-system configuration
        /// without options, and pairs them into a MethodBuilderConfiguration with
        /// NullViewModelFactories.
        /// </summary>
        private ActiveConfigurations CreateActiveConfigurations(IInstrumentTypeSettings instrumentTypeSettings, InstrumentTypeFamily instrumentTypeFamily)
        {
            var includedInstrumentTypes = instrumentTypeSettings.IncludedInstrumentTypes(instrumentTypeFamily).ToList();
            var allIncludedInstrumentConfigurations = includedInstrumentTypes.Select(t =>
                _instrumentConfigurations.GetConfiguration(t)).ToList();
            var includedFullSystemConfigurations = includedInstrumentTypes.Select(t =>
                _fullSystemConfigurations.GetConfigurationWithoutOptions(t)).ToList();

            var excludedInstumentTypes =
                instrumentTypeFamily.ToInstrumentTypes().Except(includedInstrumentTypes).ToList();

            var allExcludedInstrumentConfigurations =
                excludedInstumentTypes.Select(t => _instrumentConfigurations.GetConfiguration(t)).ToList();

            var allExcludedFullSystemConfigurations =
                excludedInstumentTypes.Select(t => _fullSystemConfigurations.GetConfigurationWithoutOptions(t)).ToList();

            // Zip pairs by position; the two lists on each side come from the same type list, so
            // their lengths and order match.
            return new ActiveConfigurations(
                allIncludedInstrumentConfigurations.Zip(includedFullSystemConfigurations,
                    (m, s) => new { m, s }).Select(p => new MethodBuilderConfiguration(p.m, p.s, new NullViewModelFactories())).
                    ToArray(),
                allExcludedInstrumentConfigurations.Zip(allExcludedFullSystemConfigurations,
                    (m, s) => new { m, s }).Select(p => new MethodBuilderConfiguration(p.m, p.s, new NullViewModelFactories())).
                    ToArray());
        }
    }
}
