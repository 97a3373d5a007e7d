/*
 * Upgrades a version-22 method builder entity graph into the matching version-23 types by copying
 * members through AutoMapper. Create registers type maps that pair version-22 types with their
 * same-named version-23 types, checks the configuration, and returns a mapper; the static field
 * below holds the one mapper this class uses. Convert hands its argument to that mapper, so every
 * nested object reached from the root needs its own registered map. The version-22 namespaces are
 * imported by short name, while the version-23 namespaces are reached through the aliases, which
 * keeps the source and target type in each pair apart.
 */
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity.Positions;
using Version23Positioning = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity;
using Version23Positions = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity.Positions;
using Version23Entity = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity;
using Version23Immobilization = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization;
using Version23Commands = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands;
using Version23CycleRunList = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.CycleRunList;


namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version22To23
{
    /// <summary>
    /// Converts one way only, from the version-22 root to the version-23 root. All conversion state
    /// is the static mapper, so instances carry no data of their own and separate instances share
    /// the same mapper.
    /// </summary>
    public sealed class MethodBuilderEntityConverterVersion22To23 : IConverter<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntityRoot, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntityRoot>
    {

        /// <summary>
        /// Runs Create once, when the class is first used, and shares the result across all calls
        /// to Convert. If Create throws, for example because the configuration check fails, the
        /// type initializer fails and each later use of this class throws
        /// TypeInitializationException instead of converting.
        /// </summary>
        private static readonly IMapper _mapper = Create();

        /// <summary>
        /// Builds a new configuration and mapper on every call, so callers outside this class get
        /// their own mapper rather than the cached one. The maps are declared inside the
        /// configuration lambda, and AutoMapper resolves Include and IncludeBase links only after
        /// the lambda returns, so the order of the CreateMap lines below does not matter.
        /// </summary>
        public static IMapper Create()
        {
            var configuration = new MapperConfiguration(config =>
            {
                // A null collection on the source stays null on the target instead of being
                // replaced by an empty collection, so a version-22 entity with a missing list
                // keeps that list missing after conversion.
                config.AllowNullCollections = true;
                // Null member values on the source are written as null on the target rather than
                // as newly constructed default objects.
                config.AllowNullDestinationValues = true;

                // The entry map used by Convert. AutoMapper matches members by name, and each
                // member whose type is a complex version-22 type is converted through one of the
                // maps declared below.
                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntityRoot, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntityRoot>();

                config.CreateMap<ConcentrationUnit, Version23Positioning.ConcentrationUnit>();
                config.CreateMap<PositioningGroupType, Version23Positioning.PositioningGroupType>();
                config.CreateMap<PositioningDirection, Version23Positioning.PositioningDirection>();
                config.CreateMap<VialAffinity, Version23Positioning.VialAffinity>();
                config.CreateMap<PositioningGroup, Version23Positioning.PositioningGroup>();
                config.CreateMap<FullPlateStrategy, Version23Positioning.FullPlateStrategy>();
                config.CreateMap<PositioningVialRowDirection, Version23Positioning.PositioningVialRowDirection>();
                config.CreateMap<PositioningMode, Version23Positioning.PositioningMode>();
                config.CreateMap<PlateDefinition, Version23Positioning.PlateDefinition>();
                config.CreateMap<PositioningSettings, Version23Positioning.PositioningSettings>();
                // An open generic map: any closed PositioningValue<T> is mapped to the version-23
                // PositioningValue with the same type argument, so PositioningValue<double>
                // becomes version-23 PositioningValue<double> without a separate line for each T.
                config.CreateMap(typeof(PositioningValue<>), typeof(Version23Positioning.PositioningValue<>));
                config.CreateMap<PositionRowType, Version23Positioning.PositionRowType>();
                // Include makes the mapping follow the runtime type: a member declared as
                // PositioningVial that holds an EmptyPositioningVial becomes a version-23
                // EmptyPositioningVial instead of a plain PositioningVial. The generic constraints
                // on Include require EmptyPositioningVial to derive from PositioningVial in both
                // versions, and the derived pair needs its own map, declared on the next line.
                config.CreateMap<PositioningVial, Version23Positioning.PositioningVial>()
                    .Include<EmptyPositioningVial, Version23Positioning.EmptyPositioningVial>();

                config.CreateMap<EmptyPositioningVial, Version23Positioning.EmptyPositioningVial>();
                config.CreateMap<PositioningVialVariable, Version23Positioning.PositioningVialVariable>();
                config.CreateMap<Bottle, Version23Positions.Bottle>();
                config.CreateMap<HotelPosition, Version23Positions.HotelPosition>();
                config.CreateMap<InjectPosition, Version23Positions.InjectPosition>();
                config.CreateMap<VialPosition, Version23Positions.VialPosition>();



                config.CreateMap<AssayStepType, Version23Entity.AssayStepType>();
                config.CreateMap<RecurrenceType, Version23Entity.RecurrenceType>();
                // Same runtime-type dispatch for assay steps. A list of AssayStep holding
                // immobilization and temperature steps keeps those concrete types in version 23.
                // The derived maps appear below the base map, one in the immobilization group.
                config.CreateMap<AssayStep, Version23Entity.AssayStep>()
                   .Include<AssayStepImmobilization, Version23Immobilization.AssayStepImmobilization>()
                   .Include<AssayStepTemperatures, Version23Entity.AssayStepTemperatures>();

                config.CreateMap<AssayStepCycleRunCollection, Version23Entity.AssayStepCycleRunCollection>();
                config.CreateMap<AssayStepCollection, Version23Entity.AssayStepCollection>();
                config.CreateMap<AssayStepTemperatures, Version23Entity.AssayStepTemperatures>();

                config.CreateMap<InjectionType, Version23Entity.InjectionType>();
                config.CreateMap<CommandType, Version23Entity.CommandType>();
                config.CreateMap<InjectionPart, Version23Entity.InjectionPart>();
                // The main polymorphic entry point for commands. A collection declared as
                // BaseCommand keeps each element's concrete command type after conversion; for
                // example, a WashImmobilizationCommand element becomes a version-23
                // WashImmobilizationCommand. The Include constraints require every listed source
                // and target type to derive from BaseCommand. Each listed pair also has its own
                // CreateMap further down, so a newly added command type needs both an Include line
                // here and its own map.
                config.CreateMap<BaseCommand, Version23Entity.BaseCommand>()
                    .Include<AbaCommand, Version23Commands.AbaCommand>()
                    .Include<AnalyteCommand, Version23Commands.AnalyteCommand>()
                    .Include<BaseImmobilizationCommand, Version23Immobilization.BaseImmobilizationCommand>()
                    .Include<CaptureCommand, Version23Commands.CaptureCommand>()
                    .Include<CarryOverCommand, Version23Commands.CarryOverCommand>()
                    .Include<DualCommand, Version23Commands.DualCommand>()
                    .Include<DualPartCommand, Version23Commands.DualPartCommand>()
                    .Include<EjectTrayCommand, Version23Commands.EjectTrayCommand>()
                    .Include<EnhancementCommand, Version23Commands.EnhancementCommand>()
                    .Include<GeneralCommand, Version23Commands.GeneralCommand>()
                    .Include<InjectAndEluteCommand, Version23Commands.InjectAndEluteCommand>()
                    .Include<InjectImmobilizationCommand, Version23Immobilization.InjectImmobilizationCommand>()
                    .Include<LigandAimForImmobilizationCommand, Version23Immobilization.LigandAimForImmobilizationCommand>()
                    .Include<LigandTestInjectCommand, Version23Immobilization.LigandTestInjectCommand>()
                    .Include<PolyCommand, Version23Commands.PolyCommand>()
                    .Include<PolyPartCommand, Version23Commands.PolyPartCommand>()
                    .Include<RegenerationCommand, Version23Commands.RegenerationCommand>()
                    .Include<SingleCycleKineticsCommand, Version23Commands.SingleCycleKineticsCommand>()
                    .Include<SolventCorrectionClassicCommand, Version23Commands.SolventCorrectionClassicCommand>()
                    .Include<WaitCommand, Version23Commands.WaitCommand>()
                    .Include<WashCommand, Version23Commands.WashCommand>()
                    .Include<WashImmobilizationCommand, Version23Immobilization.WashImmobilizationCommand>();
                config.CreateMap<ChannelSelection, Version23Entity.ChannelSelection>();

                config.CreateMap<MethodRunInjectionControlType, Version23Entity.MethodRunInjectionControlType>();
                // IncludeBase works in the reverse direction to Include. This pair inherits the
                // member configuration of the interface map, and it is also registered as a
                // derived map of that interface map. A member declared as ICommandChannelCycleData
                // that holds this type is therefore converted to the version-23
                // CommandChannelCycleDataMapped.
                config.CreateMap<CommandChannelCycleDataMapped, Version23Entity.CommandChannelCycleDataMapped>()
                    .IncludeBase<ICommandChannelCycleData, Version23Entity.ICommandChannelCycleData>();
                config.CreateMap<CommandChannelCycleDataMappedSingleCycleKinetics, Version23Entity.CommandChannelCycleDataMappedSingleCycleKinetics>()
                    .IncludeBase<ICommandChannelCycleData, Version23Entity.ICommandChannelCycleData>();
                // The interface-to-interface map that the three channel cycle data maps hang off
                // through IncludeBase. It sits after them in the source, which is harmless because
                // the links are resolved once the whole configuration is built.
                config.CreateMap<ICommandChannelCycleData, Version23Entity.ICommandChannelCycleData>();
                config.CreateMap<CommandChannelCycleData, Version23Entity.CommandChannelCycleData>()
                    .IncludeBase<ICommandChannelCycleData, Version23Entity.ICommandChannelCycleData>();
                config.CreateMap<CommandCycleData, Version23Entity.CommandCycleData>();
                config.CreateMap<ICommandPositionRow, Version23Entity.ICommandPositionRow>();
                // The position row types use the same IncludeBase pattern as the channel cycle
                // data. Members declared as ICommandPositionRow keep their concrete row type,
                // whether plain, mapped, or mapped single cycle kinetics.
                config.CreateMap<CommandPositionRow, Version23Entity.CommandPositionRow>()
                    .IncludeBase<ICommandPositionRow, Version23Entity.ICommandPositionRow>();

                config.CreateMap<CommandPositionRowMapped, Version23Entity.CommandPositionRowMapped>()
                    .IncludeBase<ICommandPositionRow, Version23Entity.ICommandPositionRow>();
                config.CreateMap<CommandPositionRowMappedSingleCycleKinetics, Version23Entity.CommandPositionRowMappedSingleCycleKinetics>()
                    .IncludeBase<ICommandPositionRow, Version23Entity.ICommandPositionRow>();

                config.CreateMap<ConcentrationUnitSetting, Version23Entity.ConcentrationUnitSetting>();
                config.CreateMap<ControlTypeSolution, Version23Entity.ControlTypeSolution>();
                config.CreateMap<CycleDataRow, Version23Entity.CycleDataRow>();
                config.CreateMap<CycleInstance, Version23Entity.CycleInstance>();
                // A member declared as CycleTemplate that holds an ImmobilizationCycleTemplate is
                // converted to the version-23 immobilization template. The derived map is declared
                // in the immobilization group below.
                config.CreateMap<CycleTemplate, Version23Entity.CycleTemplate>()
                    .Include<ImmobilizationCycleTemplate, Version23Immobilization.ImmobilizationCycleTemplate>();
                config.CreateMap<FlowPathValue, Version23Entity.FlowPathValue>();

                config.CreateMap<TotalVolumeGridSortOrder, Version23Entity.TotalVolumeGridSortOrder>();
                // Same dispatch for methods: an ImmobilizationMethod held as Method keeps its
                // immobilization type in version 23.
                config.CreateMap<Method, Version23Entity.Method>()
                    .Include<ImmobilizationMethod, Version23Immobilization.ImmobilizationMethod>();
                config.CreateMap<PlateLayoutVariableSettings, Version23Entity.PlateLayoutVariableSettings>();
                config.CreateMap<PlateLayoutCustomVariableSetting, Version23Entity.PlateLayoutCustomVariableSetting>();

                config.CreateMap<ImmobilizationStepType, Version23Immobilization.ImmobilizationStepType>();
                config.CreateMap<AssayStepImmobilization, Version23Immobilization.AssayStepImmobilization>();
                // A second polymorphic entry point for members declared as
                // BaseImmobilizationCommand rather than BaseCommand. It repeats the four
                // immobilization commands that the BaseCommand map also includes, so these
                // commands keep their concrete type whichever base type the member is declared
                // with.
                config.CreateMap<BaseImmobilizationCommand, Version23Immobilization.BaseImmobilizationCommand>()
                    .Include<InjectImmobilizationCommand, Version23Immobilization.InjectImmobilizationCommand>()
                    .Include<LigandAimForImmobilizationCommand, Version23Immobilization.LigandAimForImmobilizationCommand>()
                    .Include<LigandTestInjectCommand, Version23Immobilization.LigandTestInjectCommand>()
                    .Include<WashImmobilizationCommand, Version23Immobilization.WashImmobilizationCommand>();
                config.CreateMap<ImmobilizationCycleTemplate, Version23Immobilization.ImmobilizationCycleTemplate>();
                config.CreateMap<ImmobilizationMethod, Version23Immobilization.ImmobilizationMethod>();
                config.CreateMap<InjectImmobilizationCommand, Version23Immobilization.InjectImmobilizationCommand>();
                config.CreateMap<LigandAimForImmobilizationCommand, Version23Immobilization.LigandAimForImmobilizationCommand>();
                config.CreateMap<LigandTestInjectCommand, Version23Immobilization.LigandTestInjectCommand>();
                config.CreateMap<WashImmobilizationCommand, Version23Immobilization.WashImmobilizationCommand>();

                config.CreateMap<CycleRunListSettings, Version23CycleRunList.CycleRunListSettings>();
                config.CreateMap<ColumnDefinition, Version23CycleRunList.ColumnDefinition>();

                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.AbaCommand, Version23Commands.AbaCommand>();
                // The Include constraint requires GeneralCommand to derive from AnalyteCommand. A
                // GeneralCommand held in an AnalyteCommand member therefore converts to a
                // version-23 GeneralCommand. GeneralCommand is reachable both here and through the
                // BaseCommand map.
                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.AnalyteCommand, Version23Commands.AnalyteCommand>()
                    .Include<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.GeneralCommand, Version23Commands.GeneralCommand>();
                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.CaptureCommand, Version23Commands.CaptureCommand>();
                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.CarryOverCommand, Version23Commands.CarryOverCommand>();
                // These variable types are not commands themselves. They are mapped so that
                // command members of these types can be converted when the command maps copy them.
                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.VariableValueType, Version23Commands.VariableValueType>();
                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.CustomVariable, Version23Commands.CustomVariable>();
                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.DualCommand, Version23Commands.DualCommand>();
                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.DualPartCommand, Version23Commands.DualPartCommand>();
                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.EjectTrayCommand, Version23Commands.EjectTrayCommand>();
                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.EnhancementCommand, Version23Commands.EnhancementCommand>();
                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.GeneralCommand, Version23Commands.GeneralCommand>();
                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.InjectAndEluteCommand, Version23Commands.InjectAndEluteCommand>();
                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.PolyCommand, Version23Commands.PolyCommand>();
                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.PolyPartCommand, Version23Commands.PolyPartCommand>();
                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.RegenerationCommand, Version23Commands.RegenerationCommand>();
                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, Version23Commands.SingleCycleKineticsCommand>();
                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, Version23Commands.SolventCorrectionClassicCommand>();
                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.WaitCommand, Version23Commands.WaitCommand>();
                config.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands.WashCommand, Version23Commands.WashCommand>();

            });

            // Throws if any registered map has a version-23 destination member with no matching
            // source member and no explicit configuration. If version 23 adds a property that
            // version 22 lacks, this check fails until that member is configured on its map, for
            // example with Ignore or MapFrom. Because it runs during static initialization, such a
            // mismatch stops the class from loading at all rather than producing partly filled
            // objects.
            configuration.AssertConfigurationIsValid();

            // The returned mapper is bound to the configuration that was just validated.
            return configuration.CreateMapper();
        }

        /// <summary>
        /// Maps the whole version-22 graph in one call and builds new version-23 objects rather
        /// than changing the source. Nested members, including polymorphic commands, steps and
        /// rows, are resolved through the maps in Create. With null destination values allowed, a
        /// null source yields a null result.
        /// </summary>
        public Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntityRoot Convert(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntityRoot source)
        {
            return _mapper.Map<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntityRoot>(source);
        }
    }
}
