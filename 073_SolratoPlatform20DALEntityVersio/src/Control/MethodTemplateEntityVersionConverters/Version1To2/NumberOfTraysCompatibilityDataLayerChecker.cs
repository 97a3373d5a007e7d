/*
 * Works out which instrument types can run a method template from the number of trays its
 * positioning settings use. A template version is first copied into a template. Only three
 * template kinds are examined, and every other kind gets an empty result. The definition is
 * converted into a method builder entity root, and both instrument types are returned when it is
 * empty, cannot be converted or has no tray setting. A defined tray count of zero is replaced by
 * one more than the highest tray index found in the steps, cycles, commands, position rows and
 * channels. More than two trays restricts support to Solrato8KPlus.
 */
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.Positions;
using Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1;
using Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodTemplateEntityVersionConverters.Version1To2
{
    public static class NumberOfTraysCompatibilityDataLayerChecker
    {
        /// <summary>
        /// Template kinds whose definition is inspected; any other kind, like a null template,
        /// yields an empty sequence.
        /// </summary>
        private static readonly IReadOnlyCollection<MethodTemplateType> MethodBuilderTypes =
            new[] { MethodTemplateType.Immobilization, MethodTemplateType.MethodRun, MethodTemplateType.Mdl };
        /// <summary>
        /// These arrays are shared instances, so every caller receives the same object for a given
        /// answer.
        /// </summary>
        private static readonly IReadOnlyCollection<InstrumentType> BothSolrato8KAndSolrato8KPlus =
            new[] { InstrumentType.Solrato8K, InstrumentType.Solrato8KPlus };
        private static readonly IReadOnlyCollection<InstrumentType> OnlySolrato8KPlus =
            new[] { InstrumentType.Solrato8KPlus };
        public static IEnumerable<InstrumentType> GetSupportedInstrumentTypes(MethodTemplateVersion methodTemplateVersion)
        {
            // A null version becomes a null template, which the overload turns into an empty
            // result; only the type and definition are copied because those are all the overload
            // reads.
            var methodTemplate = methodTemplateVersion == null ? null : new MethodTemplate()
            {
                MethodTemplateType = methodTemplateVersion.MethodTemplateType,
                Definition = methodTemplateVersion.Definition
            };
            return GetSupportedInstrumentTypes(methodTemplate);
        }
        public static IEnumerable<InstrumentType> GetSupportedInstrumentTypes(MethodTemplate methodTemplate)
        {
            if (methodTemplate == null || !MethodBuilderTypes.Contains(methodTemplate.MethodTemplateType))
            {
                return Enumerable.Empty<InstrumentType>();
            }
            // With no definition there is no tray setting to limit support, so both types are
            // allowed.
            if (string.IsNullOrEmpty(methodTemplate.Definition))
            {
                return BothSolrato8KAndSolrato8KPlus;
            }
            var methodBuilderEntityConverter = new MethodBuilderEntityVersionConverter();
            MethodBuilderEntityRoot methodBuilderEntity = null;
            // Only these two exceptions are absorbed, leaving the entity null and giving both
            // types; any other exception reaches the caller.
            try
            {
                methodBuilderEntity = methodBuilderEntityConverter.ConvertToMethodBuilderEntityRootFrom(methodTemplate.Definition);
            }
            catch (InvalidDataException)
            {
                // ignored
            }
            catch (SerializationException)
            {
                // ignored
            }
            if (methodBuilderEntity == null)
            {
                return BothSolrato8KAndSolrato8KPlus;
            }
            // The immobilization entity takes precedence over the method entity, and any missing
            // level in the chain yields no tray count.
            var methodEntity = methodBuilderEntity.ImmobilizationMethodEntity ?? methodBuilderEntity.MethodEntity;
            var definedNumberOfTrays = methodEntity?.PositioningSettings?.DefinedNumberOfTrays;
            if (!definedNumberOfTrays.HasValue)
            {
                return BothSolrato8KAndSolrato8KPlus;
            }
            // Zero means the count is derived from positions. For example, a highest tray index of
            // 2 gives 3 trays and Solrato8KPlus only, an index of 1 gives 2 trays and both types,
            // and no positions give -1 + 1 = 0 and both types.
            var numberOfTrays = definedNumberOfTrays.Value == 0 ? 1 + GetMaximumTrayIndex(methodEntity) : definedNumberOfTrays.Value;
            return numberOfTrays > 2 ? OnlySolrato8KPlus : BothSolrato8KAndSolrato8KPlus;
        }
        /// <summary>
        /// Returns -1 when there are no steps, matching the DefaultIfEmpty fallback so the caller's
        /// +1 gives zero trays.
        /// </summary>
        private static int GetMaximumTrayIndex(Method methodEntity)
        {
            if (methodEntity?.AssaySteps == null)
            {
                return -1;
            }
            // DefaultIfEmpty keeps Max from throwing when no channel has a hotel position.
            return AllStepsRecursively(methodEntity)
                .SelectMany(s => s.TotalCycleRunCollection)
                .SelectMany(c => TotalCommandCycleDataList(c.CycleDataRow))
                .SelectMany(d => d.PositionRows)
                .SelectMany(GetChannels)
                .Select(c => GetSolutionPosition(c)?.HotelPosition)
                .Where(c => c != null)
                .Select(q => q.TrayIndex)
                .DefaultIfEmpty(-1)
                .Max();
        }
        /// <summary>
        /// Yields depth-first in pre-order: each top-level step comes before all of its
        /// descendants, and a null step is skipped together with its subtree.
        /// </summary>
        private static IEnumerable<AssayStep> AllStepsRecursively(Method methodEntity)
        {
            foreach (var step in methodEntity.AssaySteps)
            {
                if (step != null)
                {
                    yield return step;
                    foreach (var subStep in SubStepsRecursively(step))
                    {
                        if (subStep != null)
                        {
                            yield return subStep;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Recurses once per nesting level, so nesting depth sets the recursion depth; a step
        /// without a child step list contributes nothing.
        /// </summary>
        private static IEnumerable<AssayStep> SubStepsRecursively(AssayStep step)
        {
            if (step.ChildSteps?.StepList == null)
            {
                yield break;
            }
            foreach (var child in step.ChildSteps)
            {
                if (child != null)
                {
                    yield return child;
                    foreach (var grandChild in SubStepsRecursively(child))
                    {
                        if (grandChild != null)
                        {
                            yield return grandChild;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Flattens only one level: each command is followed by its direct children, and
        /// grandchildren are not included.
        /// </summary>
        public static IReadOnlyList<CommandCycleData> TotalCommandCycleDataList(CycleDataRow cycleDataRow)
        {
            var list = cycleDataRow.CommandCycleDataList;
            if (list == null)
            {
                return System.Array.Empty<CommandCycleData>();
            }
            // When no command has children, the stored list itself is returned without copying.
            if (!HasAnyChildCommands(cycleDataRow))
            {
                return list;
            }
            // Nulls are dropped only on this path, both among commands and among their children.
            var flattened = new List<CommandCycleData>();
            for (var i = 0; i < list.Count; i++)
            {
                var cycleData = list[i];
                if (cycleData != null)
                {
                    flattened.Add(cycleData);
                    var childList = cycleData.ChildCommandCycleDataList;
                    if (childList != null)
                    {
                        for (var j = 0; j < childList.Count; j++)
                        {
                            var child = childList[j];
                            if (child != null)
                            {
                                flattened.Add(child);
                            }
                        }
                    }
                }
            }
            return flattened;
        }
        /// <summary>
        /// Stops at the first command whose child list is non-empty.
        /// </summary>
        private static bool HasAnyChildCommands(CycleDataRow cycleDataRow)
        {
            var commandCycleDataList = cycleDataRow.CommandCycleDataList;
            if (commandCycleDataList == null)
            {
                return false;
            }
            for (var i = 0; i < commandCycleDataList.Count; i++)
            {
                List<CommandCycleData> childList = commandCycleDataList[i].ChildCommandCycleDataList;
                if (childList != null && childList.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Each of the three row kinds exposes its own Channels property, so each is tested in
        /// turn; an unrecognised row kind adds no channels and so no tray index.
        /// </summary>
        private static IEnumerable<ICommandChannelCycleData> GetChannels(ICommandPositionRow positionRow)
        {
            var commandPositionRow = positionRow as CommandPositionRow;
            if (commandPositionRow != null)
            {
                return commandPositionRow.Channels;
            }
            var commandPositionRowMapped = positionRow as CommandPositionRowMapped;
            if (commandPositionRowMapped != null)
            {
                return commandPositionRowMapped.Channels;
            }
            var commandPositionRowMappedSingleCycleKinetics = positionRow as CommandPositionRowMappedSingleCycleKinetics;
            if (commandPositionRowMappedSingleCycleKinetics != null)
            {
                return commandPositionRowMappedSingleCycleKinetics.Channels;
            }
            return System.Array.Empty<ICommandChannelCycleData>();
        }
        /// <summary>
        /// Returns null for an unrecognised channel kind, and the tray-index query drops such
        /// channels through its null check on the hotel position.
        /// </summary>
        private static InjectPosition GetSolutionPosition(ICommandChannelCycleData commandChannelCycleData)
        {
            var channelCycleData = commandChannelCycleData as CommandChannelCycleData;
            if (channelCycleData != null)
            {
                return channelCycleData.SolutionPosition;
            }
            var channelCycleDataMapped = commandChannelCycleData as CommandChannelCycleDataMapped;
            if (channelCycleDataMapped != null)
            {
                return channelCycleDataMapped.SolutionPosition;
            }
            var channelCycleDataMappedSingleCycleKinetics = commandChannelCycleData as CommandChannelCycleDataMappedSingleCycleKinetics;
            if (channelCycleDataMappedSingleCycleKinetics != null)
            {
                return channelCycleDataMappedSingleCycleKinetics.SolutionPosition;
            }
            return null;
        }
    }
}
