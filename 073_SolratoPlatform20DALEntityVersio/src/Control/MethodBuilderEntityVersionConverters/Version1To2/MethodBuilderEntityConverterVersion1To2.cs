/*
 * Converts a version 1 method builder entity tree into the matching version 2 tree with one
 * AutoMapper configuration built in the constructor. The constructor registers a map for each
 * source type that can appear in the tree. Include and IncludeBase links make commands, cycle
 * templates, assay steps, methods and channel cycle data reached through a base-typed member use
 * the map of their derived type. The configuration is validated once and the mapper is kept in a
 * readonly field. Convert then passes the root to that mapper, which walks the whole object graph.
 */
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.PositioningEntity.Positions;
using ChannelSelection = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.ChannelSelection;
using Method = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Method;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version1To2
{
    /// <summary>
    /// All mapping rules are fixed when an instance is constructed, so one instance can convert any
    /// number of roots without further setup.
    /// </summary>
    public class MethodBuilderEntityConverterVersion1To2
    {
        /// <summary>
        /// Built once from the validated configuration in the constructor and never reassigned, so
        /// every conversion uses the same set of type maps.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Every type pair reachable from the root needs a map here, or AutoMapper cannot map
        /// members of that type during conversion.
        /// </summary>
        public MethodBuilderEntityConverterVersion1To2()
        {
            var mappingConfigMethodLibrary = new MapperConfiguration(c =>
            {
                // With this set, a null collection in a version 1 object stays null in the version
                // 2 object instead of becoming an empty collection.
                c.AllowNullCollections = true;
                // A null source member is written as null to the destination rather than replaced
                // by a newly created default object.
                c.AllowNullDestinationValues = true;
                // Permits CreateMap for a type pair that already has a map; the new configuration
                // is added to the existing map instead of raising a duplicate map error.
                c.Advanced.AllowAdditiveTypeMapCreation = true;
                // Root map and entry point for the whole conversion; its members are mapped with
                // the type maps registered below.
                c.CreateMap<MethodBuilderEntityRoot, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntityRoot>();

                // When a member typed Method actually holds an ImmobilizationMethod, Include sends
                // it to the derived map so the version 2 object is an ImmobilizationMethod too;
                // the derived pair gets its own CreateMap on the next line.
                c.CreateMap<Method, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Method>()
                    .Include<ImmobilizationMethod, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();
                c.CreateMap<ImmobilizationMethod, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();

                c.CreateMap<CycleRunListSettings, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.CycleRunList.CycleRunListSettings>();
                c.CreateMap<ColumnDefinition, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.CycleRunList.ColumnDefinition>();

                c.CreateMap<PositioningSettings, Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity.PositioningSettings>();
                c.CreateMap<PlateDefinition, Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity.PlateDefinition>();
                c.CreateMap<PositioningGroup, Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity.PositioningGroup>();
                c.CreateMap<PositioningVial, Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity.PositioningVial>();
                c.CreateMap<EmptyPositioningVial, Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity.EmptyPositioningVial>();

                // The Value member is an object, so it is routed through
                // MapPositionVialVariableValue instead of being matched by name and type alone.
                c.CreateMap<PositioningVialVariable, Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity.PositioningVialVariable>()
                    .ForMember(dest => dest.Value, opts => opts.MapFrom(src => MapPositionVialVariableValue(src.Value)));
                c.CreateMap<HotelPosition, Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity.Positions.HotelPosition>();
                c.CreateMap<InjectPosition, Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity.Positions.InjectPosition>();
                c.CreateMap<VialPosition, Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity.Positions.VialPosition>();

                c.CreateMap<ChannelSelection, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.ChannelSelection>();
                // Same pattern as Method: an AssayStepImmobilization held in an AssayStep member
                // is mapped to the version 2 AssayStepImmobilization.
                c.CreateMap<AssayStep, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.AssayStep>()
                    .Include<AssayStepImmobilization, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();
                c.CreateMap<AssayStepImmobilization, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();

                c.CreateMap<AssayStepCollection, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.AssayStepCollection>();
                // A CycleTemplate member holding an ImmobilizationCycleTemplate keeps that derived
                // type after conversion through this Include.
                c.CreateMap<CycleTemplate, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.CycleTemplate>()
                    .Include<ImmobilizationCycleTemplate, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();
                c.CreateMap<ImmobilizationCycleTemplate, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();

                // Lists every command subtype that may sit behind a BaseCommand member, so the
                // version 2 command has the matching concrete type instead of only the base
                // fields. Each included pair also needs its own CreateMap below.
                c.CreateMap<BaseCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.BaseCommand>()
                    .Include<BaseImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                    .Include<AbaCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.AbaCommand>()
                    .Include<AnalyteCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.AnalyteCommand>()
                    .Include<CaptureCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.CaptureCommand>()
                    .Include<CarryOverCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.CarryOverCommand>()
                    .Include<EnhancementCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.EnhancementCommand>()
                    .Include<RegenerationCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.RegenerationCommand>()
                    .Include<SingleCycleKineticsCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>()
                    .Include<SolventCorrectionClassicCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>()
                    .Include<WaitCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.WaitCommand>()
                    .Include<WashCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.WashCommand>();
                // Second level of the command hierarchy: BaseImmobilizationCommand declares its
                // own derived inject and wash maps.
                c.CreateMap<BaseImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                    .Include<InjectImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
                    .Include<WashImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();
                c.CreateMap<InjectImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>();
                c.CreateMap<WashImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();
                c.CreateMap<AbaCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.AbaCommand>();
                // GeneralCommand is linked under AnalyteCommand rather than directly under
                // BaseCommand, so it is dispatched through the AnalyteCommand map.
                c.CreateMap<AnalyteCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.AnalyteCommand>()
                    .Include<GeneralCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.GeneralCommand>();
                c.CreateMap<CaptureCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.CaptureCommand>();
                c.CreateMap<CarryOverCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.CarryOverCommand>();
                // CustomVariable is not in any Include list; this plain map serves members that
                // are typed CustomVariable.
                c.CreateMap<CustomVariable, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.CustomVariable>();
                c.CreateMap<EnhancementCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.EnhancementCommand>();
                c.CreateMap<GeneralCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.GeneralCommand>();
                c.CreateMap<RegenerationCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.RegenerationCommand>();
                c.CreateMap<SingleCycleKineticsCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>();
                c.CreateMap<SolventCorrectionClassicCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>();
                c.CreateMap<WaitCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.WaitCommand>();
                c.CreateMap<WashCommand, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.WashCommand>();

                // CycleRunList
                c.CreateMap<AssayStepCycleRunCollection, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.AssayStepCycleRunCollection>();
                c.CreateMap<CycleInstance, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.CycleInstance>();
                c.CreateMap<CycleDataRow, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.CycleDataRow>();
                c.CreateMap<CommandCycleData, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.CommandCycleData>();
                c.CreateMap<CommandPositionRow, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.CommandPositionRow>();
                // Map for the interface type itself; members typed ICommandChannelCycleData use it
                // and are redirected to the concrete maps that declare it as a base.
                c.CreateMap<ICommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.ICommandChannelCycleData>();
                // IncludeBase is the reverse of Include: it registers this concrete pair as a
                // derived map of the interface map, so an interface-typed member holding a
                // CommandChannelCycleData maps to the version 2 CommandChannelCycleData.
                c.CreateMap<CommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.CommandChannelCycleData>()
                    .IncludeBase<ICommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.ICommandChannelCycleData>();
                // Same IncludeBase link for the single cycle kinetics variant of channel cycle
                // data.
                c.CreateMap<CommandChannelCycleDataMappedSingleCycleKinetics, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics>()
                    .IncludeBase<ICommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.ICommandChannelCycleData>();
                // Third concrete channel cycle data type under the same interface map.
                c.CreateMap<CommandChannelCycleDataMapped, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.CommandChannelCycleDataMapped>()
                    .IncludeBase<ICommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.ICommandChannelCycleData>();
            });
            // Throws if any destination member is neither matched by name nor configured. A
            // version 2 property with no version 1 counterpart therefore fails here at
            // construction, not partway through a conversion.
            mappingConfigMethodLibrary.AssertConfigurationIsValid();
            // The mapper is created only after validation has passed, so _mapper is never set from
            // an invalid configuration.
            _mapper = mappingConfigMethodLibrary.CreateMapper();
        }

        /// <summary>
        /// Returns the value it receives: an int or a string is returned from its own branch, and
        /// any other value, null included, reaches the final return. An int 3 comes back as 3, a
        /// string comes back as the same string.
        /// </summary>
        private static object MapPositionVialVariableValue(object value)
        {
            // int
            if (value is int intValue)
            {
                return intValue;
            }

            if (value is string stringValue)
            {
                return stringValue;
            }

            return value;
        }

        /// <summary>
        /// Public entry point; delegates to the private root mapping so callers see only version 1
        /// in and version 2 out.
        /// </summary>
        public Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntityRoot Convert(MethodBuilderEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return MapLibraryRootVer1ToVer2(sourceVersionEvaluationEntityRoot);
        }

        private Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntityRoot MapLibraryRootVer1ToVer2(MethodBuilderEntityRoot sourceRoot)
        {
            // AutoMapper picks the root map by the runtime type of sourceRoot and maps nested
            // members recursively, applying the Include and IncludeBase links wherever a member is
            // base-typed.
            return _mapper.Map<Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntityRoot>(sourceRoot);
        }
    }
}
