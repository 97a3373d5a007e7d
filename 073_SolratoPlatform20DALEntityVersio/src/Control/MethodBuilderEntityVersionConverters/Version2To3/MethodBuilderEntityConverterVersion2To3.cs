/*
 * Upgrades a version 2 method builder entity tree to its version 3 shape in two passes. First, an
 * AutoMapper configuration built once in the constructor copies every registered type member by
 * member. Then a post-pass rewires the per-step cycle data. Convert runs the mapping first because
 * the post-pass reads and edits only version 3 objects. The mapper is the only state kept between
 * calls, and each command receives a new unique id on every conversion. The configuration is
 * validated when the converter is constructed, so a mapping problem surfaces there rather than
 * during a conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity.Positions;
using AutoMapper;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version2To3
{
    /// <summary>
    /// Holds one validated mapper per instance, so one instance can convert many roots without
    /// rebuilding the configuration.
    /// </summary>
    public class MethodBuilderEntityConverterVersion2To3
    {
        /// <summary>
        /// Assigned once in the constructor and used only by MapLibraryRootVer2ToVer3.
        /// </summary>
        private readonly IMapper _mapper;
        public MethodBuilderEntityConverterVersion2To3()
        {
            // Each CreateMap pairs a version 2 type with the version 3 type of the same name, and
            // members are matched by name. Nested objects are converted through the map registered
            // for their own type pair.
            var config = new MapperConfiguration(c =>
            {
                // single component mapped classes compatible with serializer
                // All non-serialized properties shouldn't be mapped to avoid breaking during the mapping.

                c.AllowNullCollections = true; // because of old json file with null collections..
                // With this set, a null source member stays null in the version 3 object instead
                // of being replaced by a newly created empty instance.
                c.AllowNullDestinationValues = true;
                // Lets a type pair be registered more than once, as PositioningGroup is in two
                // places below, with the later registration added to the first instead of failing
                // the configuration.
                c.Advanced.AllowAdditiveTypeMapCreation = true;

                // method build entity
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntityRoot, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntityRoot>();

                // MethodBuilderEntity
                c.CreateMap<Method, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Method>()
                    .Include<ImmobilizationMethod, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();
                // The Include on the Method map only points at this map, and this line creates it.
                // Without it, the base map would have no derived map to use for immobilization
                // methods.
                c.CreateMap<ImmobilizationMethod, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();
                // Cycle run list settings and their column definitions are plain maps with no
                // Include, so they convert by member name only.
                c.CreateMap<CycleRunListSettings, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.CycleRunList.CycleRunListSettings>();
                c.CreateMap<ColumnDefinition, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.CycleRunList.ColumnDefinition>();

                // PositioningSettings
                c.CreateMap<PositioningSettings, Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity.PositioningSettings>();

                // PositioningEntity
                c.CreateMap<PlateDefinition, Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity.PlateDefinition>();
                // Positioning types are mapped without Include chains, so each object is converted
                // with the map for the member's declared type pair.
                c.CreateMap<PositioningGroup, Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity.PositioningGroup>();
                c.CreateMap<PositioningVial, Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity.PositioningVial>();
                c.CreateMap<EmptyPositioningVial, Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity.EmptyPositioningVial>();
                c.CreateMap<PositioningVialVariable, Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity.PositioningVialVariable>();

                // PositioningEntity - Positions
                c.CreateMap<HotelPosition, Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity.Positions.HotelPosition>();
                c.CreateMap<InjectPosition, Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity.Positions.InjectPosition>();
                c.CreateMap<VialPosition, Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity.Positions.VialPosition>();

                c.CreateMap<ChannelSelection, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.ChannelSelection>();

                // AssayStep
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.AssayStep, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.AssayStep>()
                    .Include<AssayStepImmobilization, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();
                // Derived target of the AssayStep Include above, so an immobilization step held in
                // an AssayStep member comes out as the version 3 immobilization step.
                c.CreateMap<AssayStepImmobilization, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();
                c.CreateMap<AssayStepCollection, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.AssayStepCollection>();
                c.CreateMap<CycleTemplate, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.CycleTemplate>()
                    .Include<ImmobilizationCycleTemplate, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();
                // Derived target of the CycleTemplate Include, created separately for the same
                // reason as the immobilization method map.
                c.CreateMap<ImmobilizationCycleTemplate, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();
                // Commands
                c.CreateMap<BaseCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.BaseCommand>()
                    .ForMember(dest => dest.UniqueId, opts => opts.MapFrom(src => MapUniqueId()))

                    .Include<BaseImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                    .Include<AbaCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.AbaCommand>()
                    .Include<AnalyteCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.AnalyteCommand>()
                    .Include<CaptureCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.CaptureCommand>()
                    .Include<CarryOverCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.CarryOverCommand>()
                    .Include<EnhancementCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.EnhancementCommand>()
                    .Include<RegenerationCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.RegenerationCommand>()
                    .Include<SingleCycleKineticsCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>()
                    .Include<SolventCorrectionClassicCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>()
                    .Include<WaitCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.WaitCommand>()
                    .Include<WashCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.WashCommand>();

                // The BaseCommand map above gives every command a new UniqueId from MapUniqueId
                // instead of copying it. Its Include list makes a command held in a BaseCommand
                // member come out as the matching version 3 subclass. This map extends that
                // dispatch one level down, to the inject and wash immobilization commands.
                c.CreateMap<BaseImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                    .Include<InjectImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
                    .Include<WashImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();
                // Each type named in an Include needs its own CreateMap like this one; maps
                // reached through Include inherit the base map's member rules.
                c.CreateMap<InjectImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>();
                c.CreateMap<WashImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();

                // One map per command type named in the BaseCommand Include list, each inheriting
                // that map's UniqueId rule.
                c.CreateMap<AbaCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.AbaCommand>();
                // AnalyteCommand adds its own Include, so a GeneralCommand held in an
                // AnalyteCommand member converts to the version 3 GeneralCommand.
                c.CreateMap<AnalyteCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.AnalyteCommand>()
                    .Include<GeneralCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.GeneralCommand>();

                c.CreateMap<CaptureCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.CaptureCommand>();
                c.CreateMap<CarryOverCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.CarryOverCommand>();
                // CustomVariable has no Include and is converted by member name.
                c.CreateMap<CustomVariable, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.CustomVariable>();
                c.CreateMap<EnhancementCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.EnhancementCommand>();
                // Created separately because the Include on the AnalyteCommand map only refers to
                // it.
                c.CreateMap<GeneralCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.GeneralCommand>();
                c.CreateMap<RegenerationCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.RegenerationCommand>();
                c.CreateMap<SingleCycleKineticsCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>();
                c.CreateMap<SolventCorrectionClassicCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>();
                c.CreateMap<WaitCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.WaitCommand>();
                c.CreateMap<WashCommand, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands.WashCommand>();

                // PositioningEntity - PositioningVial
                c.CreateMap<PositioningGroup, Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity.PositioningGroup>();

                // ICommandPositionRow
                c.CreateMap<AssayStepCycleRunCollection, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.AssayStepCycleRunCollection>();
                // These are the cycle run structures that UpdateWithinCycles walks. An instance
                // holds a data row, the data row holds command cycle data, and the command cycle
                // data holds the position rows that are rewrapped after mapping.
                c.CreateMap<CycleInstance, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.CycleInstance>();
                c.CreateMap<CycleDataRow, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.CycleDataRow>();
                c.CreateMap<CommandCycleData, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.CommandCycleData>();
                // Maps the concrete row. The interface registration that follows reuses this map
                // through As, so a list typed as version 3 ICommandPositionRow is filled with
                // version 3 CommandPositionRow objects. UpdateWithinCycles relies on this when it
                // casts each row.
                c.CreateMap<CommandPositionRow, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.CommandPositionRow>();
                // for non-generic interface properties, we need to register that implementing type is available
                c.CreateMap<CommandPositionRow, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.ICommandPositionRow>()
                    .As<Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.CommandPositionRow>();

                // The IncludeBase calls below register each concrete pair as a derived map of this
                // interface pair. An object mapped through the interface pair is therefore
                // converted with the map for its runtime type.
                c.CreateMap<ICommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.ICommandChannelCycleData>();
                c.CreateMap<CommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.CommandChannelCycleData>()
                    .IncludeBase<ICommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.ICommandChannelCycleData>();
                c.CreateMap<CommandChannelCycleDataMappedSingleCycleKinetics, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics>()
                    .IncludeBase<ICommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.ICommandChannelCycleData>();
                c.CreateMap<CommandChannelCycleDataMapped, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.CommandChannelCycleDataMapped>()
                    .IncludeBase<ICommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.ICommandChannelCycleData>();

            });
            // Throws when any version 3 destination member has neither a same-named version 2
            // member nor an explicit rule such as the UniqueId one. Adding a property to a version
            // 3 type can therefore make constructing this converter fail.
            config.AssertConfigurationIsValid();
            // Created once here and reused by every Convert call on this instance.
            _mapper = config.CreateMapper();
        }

        /// <summary>
        /// Ignores the source and is called once per mapped command by the BaseCommand UniqueId
        /// rule. Converting the same version 2 file twice therefore yields different command ids.
        /// </summary>
        private static Guid MapUniqueId()
        {
            return Guid.NewGuid();
        }

        /// <summary>
        /// Returns the same root object that the post-pass edited; no further copy is made.
        /// </summary>
        public Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntityRoot Convert(Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntityRoot sourceVersionEvaluationEntityRoot)
        {
            var targetVersionLibraryRoot = MapLibraryRootVer2ToVer3(sourceVersionEvaluationEntityRoot);

            // Must follow the mapping, because it casts rows to version 3 types and wraps child
            // rows that exist only in the mapped tree.
            UpdateWithinCycles(targetVersionLibraryRoot);

            return targetVersionLibraryRoot;
        }

        /// <summary>
        /// Replaces the position rows in each parent step's total cycle collection with wrappers.
        /// Each wrapper takes its position fields from the total row and points at the
        /// corresponding row in the child step's own collection.
        /// </summary>
        private static void UpdateWithinCycles(Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntityRoot targetVersionLibraryRoot)
        {
            // A root with no method entity, or with a null assay step list, has nothing to rewire
            // and is returned unchanged.
            if (targetVersionLibraryRoot.MethodEntity?.AssaySteps == null)
            {
                return;
            }

            
            // every child step should have a copy of its cycle run rows
            foreach (var parentStep in targetVersionLibraryRoot.MethodEntity?.AssaySteps)
            {
                // Only child steps are visited, so a parent step with an empty ChildSteps list
                // keeps its total collection as mapped.
                foreach (var childAssayStep in parentStep.ChildSteps)
                {
                    // Total instances are tied to a child by a string key. For example, a child
                    // whose AssayStepType prints as X and whose NameIdentifier is 2 matches total
                    // instances whose AssayStepId is "X_2".
                    foreach (var cycleInstanceFromTotal in parentStep.TotalCycleRunCollection.Where(x => x.AssayStepId == childAssayStep.AssayStepType.ToString() + "_" + childAssayStep.NameIdentifier.ToString()))
                    {
                        // Each matching total instance needs an instance with the same InstanceId
                        // in the child's own list; Find returns null otherwise, and the next
                        // access would throw.
                        var cycleInstance = childAssayStep.CycleRunCollection.CycleInstanceList.Find(x => x.InstanceId == cycleInstanceFromTotal.InstanceId);

                        foreach (var commandCycleDataFromTotal in cycleInstanceFromTotal.CycleDataRow.CommandCycleDataList)
                        {
                            // Matched by == on Command, taking the first match in the child's
                            // list. As with the instance, a match is needed before PositionRows is
                            // read below.
                            var commandCycleData = cycleInstance.CycleDataRow.CommandCycleDataList
                                .Find(x => x.Command == commandCycleDataFromTotal.Command);

                            // A new list is built instead of editing the existing rows, so the
                            // rows stay intact until the assignment at the end.
                            var list = new List<Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.ICommandPositionRow>();
                            // Rows are paired by position, so the child's list must hold at least
                            // as many rows as the total list. For example, three total rows
                            // produce three wrappers, and wrapper k is backed by the child's row
                            // k.
                            for (var index = 0; index < commandCycleDataFromTotal.PositionRows.Count(); index++)
                            {
                                // Both casts depend on the As registration, which makes mapped
                                // rows version 3 CommandPositionRow objects.
                                var positionRows = (Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.CommandPositionRow)commandCycleDataFromTotal.PositionRows[index];
                                var positionRowsFromCycleInstance = (Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.CommandPositionRow)commandCycleData.PositionRows[index];
                                // Channels, PositionId and PositionLocked come from the total row,
                                // while the backing object is the child's row at the same index.
                                var totalCommandPositionRow = new Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.CommandPositionRowMapped()
                                {
                                    CommandPositionRowBackingObject = positionRowsFromCycleInstance,
                                    Channels = positionRows.Channels,
                                    PositionId = positionRows.PositionId,
                                    PositionLocked = positionRows.PositionLocked
                                };
                                list.Add(totalCommandPositionRow);
                            }
                            // Only the total collection's command data is replaced; the child's
                            // PositionRows list is left as mapped.
                            commandCycleDataFromTotal.PositionRows = list;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves all common properties of method builder entity
        /// and maps it to other entity 
        /// </summary>
        private Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntityRoot MapLibraryRootVer2ToVer3(Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntityRoot sourceRoot)
        {
            // A single call converts the whole tree. Each nested object goes through the map
            // registered for its type pair, including the Include dispatch and the UniqueId rule.
            return _mapper.Map<Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntityRoot>(sourceRoot);
        }
    }
}
