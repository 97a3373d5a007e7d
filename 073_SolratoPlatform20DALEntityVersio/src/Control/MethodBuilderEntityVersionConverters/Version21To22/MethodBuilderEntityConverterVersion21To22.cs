/*
 * Converts a version 21 method builder entity graph into the version 22 shape using AutoMapper. A
 * single static mapper is built from a configuration that pairs each version 21 type with its
 * same-named version 22 counterpart. Convert hands the root object to that mapper, and nested
 * members are resolved through the other maps. Include and IncludeBase link base classes and
 * interfaces to their subtypes, so members declared as a base type are mapped by the source
 * object's runtime type. The only value set rather than copied is IsGxPLockedFlowCells, which is
 * forced to true on methods and immobilization assay steps.
 */
using System;
using System.Linq.Expressions;
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.Positions;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity;
using V22 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22;
using V22Method = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity;
using V22CycleRunList = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.CycleRunList;
using V22Immobilization = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Immobilization;
using V22Commands = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands;
using V22Positioning = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity;
using V22Positions = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version21To22
{
    /// <summary>
    /// Holds no instance state, so any number of instances can be created and they all share the
    /// one static mapper.
    /// </summary>
    public sealed class MethodBuilderEntityConverterVersion21To22 :
        IConverter<MethodBuilderEntityRoot, V22.MethodBuilderEntityRoot>
    {
        /// <summary>
        /// Filled by the static initializer the first time the class is used. If the configuration
        /// fails validation inside Create, that first use throws a TypeInitializationException, not
        /// the AutoMapper exception directly.
        /// </summary>
        private static readonly IMapper _mapper = Create();

        /// <summary>
        /// Builds a new version 22 graph from the source through the shared mapper; the version 21
        /// objects are read, not changed.
        /// </summary>
        public V22.MethodBuilderEntityRoot Convert(MethodBuilderEntityRoot source)
        {
            return _mapper.Map<V22.MethodBuilderEntityRoot>(source);
        }

        /// <summary>
        /// Each call builds and validates a fresh configuration and returns a new mapper, so
        /// callers that only need to convert should go through Convert and the cached field rather
        /// than calling this repeatedly.
        /// </summary>
        public static IMapper Create()
        {
            var configurationProvider =
                new MapperConfiguration(c =>
                {
                    // With this set, a null collection on the source stays null on the target
                    // instead of being replaced by an empty collection.
                    c.AllowNullCollections = true;
                    // Lets a null source member stay null on the target rather than being filled
                    // with a newly constructed object.
                    c.AllowNullDestinationValues = true;
                    // Entry map for Convert; the order of the CreateMap calls below does not
                    // matter, because AutoMapper resolves all maps when the configuration is
                    // built.
                    c.CreateMap<MethodBuilderEntityRoot, V22.MethodBuilderEntityRoot>();
                    c.CreateMap<ConcentrationUnit, V22Positioning.ConcentrationUnit>();
                    c.CreateMap<PositioningGroupType, V22Positioning.PositioningGroupType>();
                    c.CreateMap<PositioningDirection, V22Positioning.PositioningDirection>();
                    c.CreateMap<VialAffinity, V22Positioning.VialAffinity>();
                    c.CreateMap<PositioningGroup, V22Positioning.PositioningGroup>();
                    c.CreateMap<FullPlateStrategy, V22Positioning.FullPlateStrategy>();
                    c.CreateMap<PositioningVialRowDirection, V22Positioning.PositioningVialRowDirection>();
                    c.CreateMap<PositioningMode, V22Positioning.PositioningMode>();
                    c.CreateMap<PlateDefinition, V22Positioning.PlateDefinition>();
                    c.CreateMap<PositioningSettings, V22Positioning.PositioningSettings>();
                    // An open generic map covers every closed PositioningValue<T>, so one line
                    // serves all type arguments used in the model.
                    c.CreateMap(typeof(PositioningValue<>), typeof(V22Positioning.PositioningValue<>));
                    c.CreateMap<PositionRowType, V22Positioning.PositionRowType>();
                    // Include only links the subtype to this base map; the subtype still needs its
                    // own CreateMap, given on the next line. A PositioningVial-typed member
                    // holding an EmptyPositioningVial then becomes a version 22
                    // EmptyPositioningVial.
                    c.CreateMap<PositioningVial, V22Positioning.PositioningVial>()
                        .Include<EmptyPositioningVial, V22Positioning.EmptyPositioningVial>();
                    c.CreateMap<EmptyPositioningVial, V22Positioning.EmptyPositioningVial>();
                    c.CreateMap<PositioningVialVariable, V22Positioning.PositioningVialVariable>();
                    c.CreateMap<Bottle, V22Positions.Bottle>();
                    c.CreateMap<HotelPosition, V22Positions.HotelPosition>();
                    c.CreateMap<InjectPosition, V22Positions.InjectPosition>();
                    c.CreateMap<VialPosition, V22Positions.VialPosition>();
                    c.CreateMap<AssayStepType, V22Method.AssayStepType>();
                    c.CreateMap<RecurrenceType, V22Method.RecurrenceType>();
                    // An AssayStep-typed member or list element whose runtime type is one of the
                    // two listed subtypes is mapped to that subtype's version 22 class.
                    c.CreateMap<AssayStep, V22Method.AssayStep>()
                        .Include<AssayStepImmobilization, V22Immobilization.AssayStepImmobilization>()
                        .Include<AssayStepTemperatures, V22Method.AssayStepTemperatures>();
                    c.CreateMap<AssayStepCycleRunCollection, V22Method.AssayStepCycleRunCollection>();
                    c.CreateMap<AssayStepCollection, V22Method.AssayStepCollection>();
                    c.CreateMap<AssayStepTemperatures, V22Method.AssayStepTemperatures>();
                    c.CreateMap<InjectionType, V22Method.InjectionType>();
                    c.CreateMap<CommandType, V22Method.CommandType>();
                    c.CreateMap<InjectionPart, V22Method.InjectionPart>();
                    // Commands are usually held as BaseCommand, so every concrete command type has
                    // to appear here and also have its own CreateMap further down. A new version
                    // 21 command subtype left out of this list would not be turned into its
                    // version 22 subtype.
                    c.CreateMap<BaseCommand, V22Method.BaseCommand>()
                        .Include<AbaCommand, V22Commands.AbaCommand>()
                        .Include<AnalyteCommand, V22Commands.AnalyteCommand>()
                        .Include<BaseImmobilizationCommand, V22Immobilization.BaseImmobilizationCommand>()
                        .Include<CaptureCommand, V22Commands.CaptureCommand>()
                        .Include<CarryOverCommand, V22Commands.CarryOverCommand>()
                        .Include<DualCommand, V22Commands.DualCommand>()
                        .Include<DualPartCommand, V22Commands.DualPartCommand>()
                        .Include<EjectTrayCommand, V22Commands.EjectTrayCommand>()
                        .Include<EnhancementCommand, V22Commands.EnhancementCommand>()
                        .Include<GeneralCommand, V22Commands.GeneralCommand>()
                        .Include<InjectAndEluteCommand, V22Commands.InjectAndEluteCommand>()
                        .Include<InjectImmobilizationCommand, V22Immobilization.InjectImmobilizationCommand>()
                        .Include<LigandAimForImmobilizationCommand, V22Immobilization.LigandAimForImmobilizationCommand>()
                        .Include<LigandTestInjectCommand, V22Immobilization.LigandTestInjectCommand>()
                        .Include<PolyCommand, V22Commands.PolyCommand>()
                        .Include<PolyPartCommand, V22Commands.PolyPartCommand>()
                        .Include<RegenerationCommand, V22Commands.RegenerationCommand>()
                        .Include<SingleCycleKineticsCommand, V22Commands.SingleCycleKineticsCommand>()
                        .Include<SolventCorrectionClassicCommand, V22Commands.SolventCorrectionClassicCommand>()
                        .Include<WaitCommand, V22Commands.WaitCommand>()
                        .Include<WashCommand, V22Commands.WashCommand>()
                        .Include<WashImmobilizationCommand, V22Immobilization.WashImmobilizationCommand>();
                    c.CreateMap<ChannelSelection, V22Method.ChannelSelection>();
                    c.CreateMap<MethodRunInjectionControlType, V22Method.MethodRunInjectionControlType>();
                    // IncludeBase links from the derived side, which has the same effect as
                    // listing this type with Include on the interface map.
                    c.CreateMap<CommandChannelCycleDataMapped, V22Method.CommandChannelCycleDataMapped>()
                        .IncludeBase<ICommandChannelCycleData, V22Method.ICommandChannelCycleData>();
                    c.CreateMap<CommandChannelCycleDataMappedSingleCycleKinetics,
                        V22Method.CommandChannelCycleDataMappedSingleCycleKinetics>()
                        .IncludeBase<ICommandChannelCycleData, V22Method.ICommandChannelCycleData>();
                    // The three concrete cycle data maps attach to this interface map through
                    // IncludeBase. A member declared as the interface is therefore mapped to the
                    // version 22 class matching the source object's runtime type.
                    c.CreateMap<ICommandChannelCycleData, V22Method.ICommandChannelCycleData>();
                    c.CreateMap<CommandChannelCycleData, V22Method.CommandChannelCycleData>()
                        .IncludeBase<ICommandChannelCycleData, V22Method.ICommandChannelCycleData>();
                    c.CreateMap<CommandCycleData, V22Method.CommandCycleData>();
                    // Same pattern as the cycle data maps: the three concrete position row maps
                    // below register themselves against this interface map.
                    c.CreateMap<ICommandPositionRow, V22Method.ICommandPositionRow>();
                    c.CreateMap<CommandPositionRow, V22Method.CommandPositionRow>()
                        .IncludeBase<ICommandPositionRow, V22Method.ICommandPositionRow>();
                    c.CreateMap<CommandPositionRowMapped, V22Method.CommandPositionRowMapped>()
                        .IncludeBase<ICommandPositionRow, V22Method.ICommandPositionRow>();
                    c.CreateMap<CommandPositionRowMappedSingleCycleKinetics,
                        V22Method.CommandPositionRowMappedSingleCycleKinetics>()
                        .IncludeBase<ICommandPositionRow, V22Method.ICommandPositionRow>();
                    c.CreateMap<ConcentrationUnitSetting, V22Method.ConcentrationUnitSetting>();
                    c.CreateMap<ControlTypeSolution, V22Method.ControlTypeSolution>();
                    c.CreateMap<CycleDataRow, V22Method.CycleDataRow>();
                    c.CreateMap<CycleInstance, V22Method.CycleInstance>();
                    // Routes immobilization cycle templates held as CycleTemplate to their own
                    // version 22 class.
                    c.CreateMap<CycleTemplate, V22Method.CycleTemplate>()
                        .Include<ImmobilizationCycleTemplate, V22Immobilization.ImmobilizationCycleTemplate>();
                    c.CreateMap<FlowPathValue, V22Method.FlowPathValue>();
                    c.CreateMap<TotalVolumeGridSortOrder, V22Method.TotalVolumeGridSortOrder>();
                    // IsGxPLockedFlowCells ignores the source and is always set to true. Because
                    // ImmobilizationMethod is included, its map inherits this member rule, so
                    // immobilization methods also come out with true.
                    c.CreateMap<Method, V22Method.Method>()
                        .ForMember(t => t.IsGxPLockedFlowCells, src=>src.MapFrom(s => true))
                        .Include<ImmobilizationMethod, V22Immobilization.ImmobilizationMethod>();
                    c.CreateMap<PlateLayoutVariableSettings, V22Method.PlateLayoutVariableSettings>();
                    c.CreateMap<PlateLayoutCustomVariableSetting, V22Method.PlateLayoutCustomVariableSetting>();
                    c.CreateMap<ImmobilizationStepType, V22Immobilization.ImmobilizationStepType>();
                    // Only this AssayStep subtype gets the forced flag here; the AssayStep and
                    // AssayStepTemperatures maps have no such override.
                    c.CreateMap<AssayStepImmobilization, V22Immobilization.AssayStepImmobilization>()
                        .ForMember(t => t.IsGxPLockedFlowCells, src=>src.MapFrom(s => true));
                    // These immobilization commands are already included from BaseCommand.
                    // Repeating them here lets members declared as BaseImmobilizationCommand
                    // dispatch to the right subtype as well.
                    c.CreateMap<BaseImmobilizationCommand, V22Immobilization.BaseImmobilizationCommand>()
                        .Include<InjectImmobilizationCommand, V22Immobilization.InjectImmobilizationCommand>()
                        .Include<LigandAimForImmobilizationCommand, V22Immobilization.LigandAimForImmobilizationCommand>()
                        .Include<LigandTestInjectCommand, V22Immobilization.LigandTestInjectCommand>()
                        .Include<WashImmobilizationCommand, V22Immobilization.WashImmobilizationCommand>();
                    c.CreateMap<ImmobilizationCycleTemplate, V22Immobilization.ImmobilizationCycleTemplate>();
                    c.CreateMap<ImmobilizationMethod, V22Immobilization.ImmobilizationMethod>();
                    c.CreateMap<InjectImmobilizationCommand, V22Immobilization.InjectImmobilizationCommand>();
                    c.CreateMap<LigandAimForImmobilizationCommand, V22Immobilization.LigandAimForImmobilizationCommand>();
                    c.CreateMap<LigandTestInjectCommand, V22Immobilization.LigandTestInjectCommand>();
                    c.CreateMap<WashImmobilizationCommand, V22Immobilization.WashImmobilizationCommand>();    
                    c.CreateMap<CycleRunListSettings, V22CycleRunList.CycleRunListSettings>();
                    c.CreateMap<ColumnDefinition, V22CycleRunList.ColumnDefinition>();
                    c.CreateMap<AbaCommand, V22Commands.AbaCommand>();
                    // GeneralCommand is included here and again under BaseCommand. A
                    // GeneralCommand therefore maps to its own version 22 class whether it is held
                    // as AnalyteCommand or as BaseCommand.
                    c.CreateMap<AnalyteCommand, V22Commands.AnalyteCommand>()
                        .Include<GeneralCommand, V22Commands.GeneralCommand>();
                    c.CreateMap<CaptureCommand, V22Commands.CaptureCommand>();
                    c.CreateMap<CarryOverCommand, V22Commands.CarryOverCommand>();
                    c.CreateMap<VariableValueType, V22Commands.VariableValueType>();
                    c.CreateMap<CustomVariable, V22Commands.CustomVariable>();
                    c.CreateMap<DualCommand, V22Commands.DualCommand>();
                    c.CreateMap<DualPartCommand, V22Commands.DualPartCommand>();
                    c.CreateMap<EjectTrayCommand, V22Commands.EjectTrayCommand>();
                    c.CreateMap<EnhancementCommand, V22Commands.EnhancementCommand>();
                    c.CreateMap<GeneralCommand, V22Commands.GeneralCommand>();
                    c.CreateMap<InjectAndEluteCommand, V22Commands.InjectAndEluteCommand>();
                    c.CreateMap<PolyCommand, V22Commands.PolyCommand>();
                    c.CreateMap<PolyPartCommand, V22Commands.PolyPartCommand>();
                    c.CreateMap<RegenerationCommand, V22Commands.RegenerationCommand>();
                    c.CreateMap<SingleCycleKineticsCommand, V22Commands.SingleCycleKineticsCommand>();
                    c.CreateMap<SolventCorrectionClassicCommand, V22Commands.SolventCorrectionClassicCommand>();
                    c.CreateMap<WaitCommand, V22Commands.WaitCommand>();
                    c.CreateMap<WashCommand, V22Commands.WashCommand>();
                });

            // Throws if any destination member of a mapped type has no matching source member and
            // no explicit rule. A member that exists only in version 22 needs a ForMember rule, as
            // IsGxPLockedFlowCells has, or it needs an Ignore, or this check fails.
            configurationProvider.AssertConfigurationIsValid();

            // Called only after validation passes, so the returned mapper comes from a
            // configuration that has already been checked.
            var mapper = configurationProvider.CreateMapper();

            return mapper;
        }
    }
}
