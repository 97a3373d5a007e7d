/*
 * Converts a version 19 method builder entity graph into its version 20 equivalent by using
 * AutoMapper. Create registers one type map for each pair of version 19 and version 20 types,
 * validates them and builds a mapper, which the static field caches once per process. Convert
 * hands the root to that mapper, which walks the whole object graph and copies members by matching
 * names using the registered maps. The Include and IncludeBase entries let a member declared with
 * a base or interface type keep its concrete runtime type, and PreWash on commands is the only
 * member given an explicit value.
 */
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.Positions;
using Version20 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version19To20
{
    /// <summary>
    /// Holds no per-instance state; every instance converts through the same static mapper, so
    /// instances can be created freely and behave identically.
    /// </summary>
    public sealed class MethodBuilderEntityConverterVersion19To20 :
        IConverter<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntityRoot, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntityRoot>
    {
        /// <summary>
        /// Runs Create once when the type is initialized; if validation in Create throws, the
        /// exception surfaces, wrapped by the runtime, on the first use of this class rather than
        /// during a later conversion.
        /// </summary>
        private static readonly IMapper _mapper = Create();
        /// <summary>
        /// Builds a new configuration and a new mapper on every call; Convert never calls this and
        /// only uses the cached instance in the field above.
        /// </summary>
        public static IMapper Create()
        {
            var config = new MapperConfiguration(cfg =>
            {
                // Keeps a null source collection null in the result instead of replacing it with
                // an empty collection, so null and empty lists stay distinguishable after
                // conversion.
                cfg.AllowNullCollections = true;
                // Lets a null source member produce a null destination member instead of a newly
                // constructed default object.
                cfg.AllowNullDestinationValues = true;

                // The mapping will be done automatically; only mapping for cousin entities has to be defined
                cfg.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntityRoot, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntityRoot>(); // Needed because of root type

                // PositioningEntity
                cfg.CreateMap<ConcentrationUnit, Version20.PositioningEntity.ConcentrationUnit>();
                // The enumeration and class maps in this group pair each version 19 type with the
                // same-named version 20 type in the PositioningEntity namespace; every nested type
                // reached from the root needs such a pair, or validation below fails.
                cfg.CreateMap<PositioningGroupType, Version20.PositioningEntity.PositioningGroupType>();
                cfg.CreateMap<PositioningDirection, Version20.PositioningEntity.PositioningDirection>();
                cfg.CreateMap<VialAffinity, Version20.PositioningEntity.VialAffinity>();
                cfg.CreateMap<PositioningGroup, Version20.PositioningEntity.PositioningGroup>();
                cfg.CreateMap<FullPlateStrategy, Version20.PositioningEntity.FullPlateStrategy>();
                cfg.CreateMap<PositioningVialRowDirection, Version20.PositioningEntity.PositioningVialRowDirection>();
                cfg.CreateMap<PositioningMode, Version20.PositioningEntity.PositioningMode>();
                cfg.CreateMap<PlateDefinition, Version20.PositioningEntity.PlateDefinition>();
                cfg.CreateMap<PositioningSettings, Version20.PositioningEntity.PositioningSettings>();
                // An open generic map covers every closed form, so a PositioningValue<int> member
                // becomes a version 20 PositioningValue<int> without a separate registration for
                // each type argument.
                cfg.CreateMap(typeof(PositioningValue<>), typeof(Version20.PositioningEntity.PositioningValue<>));
                cfg.CreateMap<PositionRowType, Version20.PositioningEntity.PositionRowType>();
                // The Include makes a member declared as PositioningVial that holds an
                // EmptyPositioningVial produce a version 20 EmptyPositioningVial instead of the
                // base type, so the empty-vial type survives the conversion.
                cfg.CreateMap<PositioningVial, Version20.PositioningEntity.PositioningVial>()
                    .Include<EmptyPositioningVial, Version20.PositioningEntity.EmptyPositioningVial>();
                // The included pair needs its own map; the Include above only points at it.
                cfg.CreateMap<EmptyPositioningVial, Version20.PositioningEntity.EmptyPositioningVial>();
                cfg.CreateMap<PositioningVialVariable, Version20.PositioningEntity.PositioningVialVariable>();

                // PositioningEntity.Positions
                cfg.CreateMap<Bottle, Version20.PositioningEntity.Positions.Bottle>();
                // Position types are mapped one to one; none of them declares an Include, so each
                // is converted as its declared type.
                cfg.CreateMap<HotelPosition, Version20.PositioningEntity.Positions.HotelPosition>();
                cfg.CreateMap<InjectPosition, Version20.PositioningEntity.Positions.InjectPosition>();
                cfg.CreateMap<VialPosition, Version20.PositioningEntity.Positions.VialPosition>();

                // MethodBuilderEntity
                cfg.CreateMap<AssayStepType, Version20.MethodBuilderEntity.AssayStepType>();
                cfg.CreateMap<RecurrenceType, Version20.MethodBuilderEntity.RecurrenceType>();
                // A collection of AssayStep entries can hold immobilization or temperature steps;
                // the two Includes keep each element's concrete version 20 type.
                cfg.CreateMap<AssayStep, Version20.MethodBuilderEntity.AssayStep>()
                    .Include<AssayStepImmobilization, Version20.MethodBuilderEntity.Immobilization.AssayStepImmobilization>()
                    .Include<AssayStepTemperatures, Version20.MethodBuilderEntity.AssayStepTemperatures>();
                // Collection-holding types map their elements through the element maps registered
                // elsewhere in this configuration, so their order of registration does not matter.
                cfg.CreateMap<AssayStepCycleRunCollection, Version20.MethodBuilderEntity.AssayStepCycleRunCollection>();
                cfg.CreateMap<AssayStepCollection, Version20.MethodBuilderEntity.AssayStepCollection>();
                cfg.CreateMap<AssayStepTemperatures, Version20.MethodBuilderEntity.AssayStepTemperatures>();
                cfg.CreateMap<InjectionType, Version20.MethodBuilderEntity.InjectionType>();
                cfg.CreateMap<CommandType, Version20.MethodBuilderEntity.CommandType>();
                cfg.CreateMap<InjectionPart, Version20.MethodBuilderEntity.InjectionPart>();
                // PreWash on every converted command is set to the constant false, whatever the
                // source holds; included maps inherit this setting from the base map, so each
                // listed command type gets it too. A destination member with no source and no
                // configuration would make the validation below throw.
                cfg.CreateMap<BaseCommand, Version20.MethodBuilderEntity.BaseCommand>()
                    .ForMember(t => t.PreWash, c => c.MapFrom(src => false))
                    .Include<AbaCommand, Version20.MethodBuilderEntity.Commands.AbaCommand>()
                    .Include<AnalyteCommand, Version20.MethodBuilderEntity.Commands.AnalyteCommand>()
                    .Include<BaseImmobilizationCommand, Version20.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                    .Include<CaptureCommand, Version20.MethodBuilderEntity.Commands.CaptureCommand>()
                    .Include<CarryOverCommand, Version20.MethodBuilderEntity.Commands.CarryOverCommand>()
                    .Include<DualCommand, Version20.MethodBuilderEntity.Commands.DualCommand>()
                    .Include<DualPartCommand, Version20.MethodBuilderEntity.Commands.DualPartCommand>()
                    .Include<EjectTrayCommand, Version20.MethodBuilderEntity.Commands.EjectTrayCommand>()
                    .Include<EnhancementCommand, Version20.MethodBuilderEntity.Commands.EnhancementCommand>()
                    .Include<GeneralCommand, Version20.MethodBuilderEntity.Commands.GeneralCommand>()
                    .Include<InjectImmobilizationCommand, Version20.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
                    .Include<LigandAimForImmobilizationCommand, Version20.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand>()
                    .Include<LigandTestInjectCommand, Version20.MethodBuilderEntity.Immobilization.LigandTestInjectCommand>()
                    .Include<PolyCommand, Version20.MethodBuilderEntity.Commands.PolyCommand>()
                    .Include<PolyPartCommand, Version20.MethodBuilderEntity.Commands.PolyPartCommand>()
                    .Include<RegenerationCommand, Version20.MethodBuilderEntity.Commands.RegenerationCommand>()
                    .Include<SingleCycleKineticsCommand, Version20.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>()
                    .Include<SolventCorrectionClassicCommand, Version20.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>()
                    .Include<WaitCommand, Version20.MethodBuilderEntity.Commands.WaitCommand>()
                    .Include<WashCommand, Version20.MethodBuilderEntity.Commands.WashCommand>()
                    .Include<WashImmobilizationCommand, Version20.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();
                // Plain maps; these types are used by the commands above and have no subtypes
                // registered here.
                cfg.CreateMap<ChannelSelection, Version20.MethodBuilderEntity.ChannelSelection>();
                cfg.CreateMap<MethodRunInjectionControlType, Version20.MethodBuilderEntity.MethodRunInjectionControlType>();

                // IncludeBase ties this concrete map to the interface map, so a member declared as
                // ICommandChannelCycleData is mapped according to the runtime type of its value;
                // for example, a CommandChannelCycleDataMapped source yields a version 20
                // CommandChannelCycleDataMapped.
                cfg.CreateMap<CommandChannelCycleDataMapped, Version20.MethodBuilderEntity.CommandChannelCycleDataMapped>().IncludeBase<ICommandChannelCycleData, Version20.MethodBuilderEntity.ICommandChannelCycleData>();
                cfg.CreateMap<CommandChannelCycleDataMappedSingleCycleKinetics, Version20.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics>().IncludeBase<ICommandChannelCycleData, Version20.MethodBuilderEntity.ICommandChannelCycleData>();
                // Base map for the three concrete maps around it; it is what the IncludeBase calls
                // refer to.
                cfg.CreateMap<ICommandChannelCycleData, Version20.MethodBuilderEntity.ICommandChannelCycleData>();
                cfg.CreateMap<CommandChannelCycleData, Version20.MethodBuilderEntity.CommandChannelCycleData>().IncludeBase<ICommandChannelCycleData, Version20.MethodBuilderEntity.ICommandChannelCycleData>();

                // Has no interface or subtype relation registered, so it is mapped as a plain
                // class.
                cfg.CreateMap<CommandCycleData, Version20.MethodBuilderEntity.CommandCycleData>();

                // Same interface-to-concrete arrangement as the channel cycle data maps, here for
                // position rows: four maps sharing one interface base.
                cfg.CreateMap<ICommandPositionRow, Version20.MethodBuilderEntity.ICommandPositionRow>();
                cfg.CreateMap<CommandPositionRow, Version20.MethodBuilderEntity.CommandPositionRow>().IncludeBase<ICommandPositionRow, Version20.MethodBuilderEntity.ICommandPositionRow>();
                cfg.CreateMap<CommandPositionRowMapped, Version20.MethodBuilderEntity.CommandPositionRowMapped>().IncludeBase<ICommandPositionRow, Version20.MethodBuilderEntity.ICommandPositionRow>();
                cfg.CreateMap<CommandPositionRowMappedSingleCycleKinetics, Version20.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics>().IncludeBase<ICommandPositionRow, Version20.MethodBuilderEntity.ICommandPositionRow>();
                cfg.CreateMap<ConcentrationUnitSetting, Version20.MethodBuilderEntity.ConcentrationUnitSetting>();
                cfg.CreateMap<ControlTypeSolution, Version20.MethodBuilderEntity.ControlTypeSolution>();

                // Cycle data and instance types are mapped one to one.
                cfg.CreateMap<CycleDataRow, Version20.MethodBuilderEntity.CycleDataRow>();
                cfg.CreateMap<CycleInstance, Version20.MethodBuilderEntity.CycleInstance>();
                // Lets a CycleTemplate member holding an ImmobilizationCycleTemplate keep that
                // derived type in version 20.
                cfg.CreateMap<CycleTemplate, Version20.MethodBuilderEntity.CycleTemplate>()
                    .Include<ImmobilizationCycleTemplate, Version20.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();
                cfg.CreateMap<FlowPathValue, Version20.MethodBuilderEntity.FlowPathValue>();
                cfg.CreateMap<TotalVolumeGridSortOrder, Version20.MethodBuilderEntity.TotalVolumeGridSortOrder>();

                // A Method member holding an ImmobilizationMethod becomes a version 20
                // ImmobilizationMethod through this Include.
                cfg.CreateMap<Method, Version20.MethodBuilderEntity.Method>()
                    .Include<ImmobilizationMethod, Version20.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();
                // Immobilization types map into the Immobilization namespace of version 20 while
                // their base types map into MethodBuilderEntity.
                cfg.CreateMap<ImmobilizationStepType, Version20.MethodBuilderEntity.Immobilization.ImmobilizationStepType>();

                cfg.CreateMap<AssayStepImmobilization, Version20.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();

                // The four immobilization commands are also listed under BaseCommand, so a value
                // reached through either a BaseCommand or a BaseImmobilizationCommand member maps
                // to its concrete version 20 command.
                cfg.CreateMap<BaseImmobilizationCommand, Version20.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                    .Include<InjectImmobilizationCommand, Version20.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
                    .Include<LigandAimForImmobilizationCommand, Version20.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand>()
                    .Include<LigandTestInjectCommand, Version20.MethodBuilderEntity.Immobilization.LigandTestInjectCommand>()
                    .Include<WashImmobilizationCommand, Version20.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();
                // Leaf maps that the Include calls above refer to; each one must exist for those
                // Includes to resolve.
                cfg.CreateMap<ImmobilizationCycleTemplate, Version20.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();
                cfg.CreateMap<ImmobilizationMethod, Version20.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();
                cfg.CreateMap<InjectImmobilizationCommand, Version20.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>();
                cfg.CreateMap<LigandAimForImmobilizationCommand, Version20.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand>();
                cfg.CreateMap<LigandTestInjectCommand, Version20.MethodBuilderEntity.Immobilization.LigandTestInjectCommand>();
                cfg.CreateMap<WashImmobilizationCommand, Version20.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();

                // MethodBuilderEntity.CycleRunList
                cfg.CreateMap<CycleRunListSettings, Version20.MethodBuilderEntity.CycleRunList.CycleRunListSettings>();
                // Cycle run list settings and column definitions map one to one into the
                // CycleRunList namespace.
                cfg.CreateMap<ColumnDefinition, Version20.MethodBuilderEntity.CycleRunList.ColumnDefinition>();

                // MethodBuilderEntity.Commands
                cfg.CreateMap<AbaCommand, Version20.MethodBuilderEntity.Commands.AbaCommand>();
                // A member declared as AnalyteCommand that holds a GeneralCommand produces a
                // version 20 GeneralCommand through this Include.
                cfg.CreateMap<AnalyteCommand, Version20.MethodBuilderEntity.Commands.AnalyteCommand>()
                    .Include<GeneralCommand, Version20.MethodBuilderEntity.Commands.GeneralCommand>();
                cfg.CreateMap<CaptureCommand, Version20.MethodBuilderEntity.Commands.CaptureCommand>();
                cfg.CreateMap<CarryOverCommand, Version20.MethodBuilderEntity.Commands.CarryOverCommand>();
                // Custom variables and their value type are mapped here because commands reference
                // them.
                cfg.CreateMap<VariableValueType, Version20.MethodBuilderEntity.Commands.VariableValueType>();
                cfg.CreateMap<CustomVariable, Version20.MethodBuilderEntity.Commands.CustomVariable>();
                cfg.CreateMap<DualCommand, Version20.MethodBuilderEntity.Commands.DualCommand>();
                cfg.CreateMap<DualPartCommand, Version20.MethodBuilderEntity.Commands.DualPartCommand>();
                cfg.CreateMap<EnhancementCommand, Version20.MethodBuilderEntity.Commands.EnhancementCommand>();
                // Also registered as the target of Includes at the BaseCommand and AnalyteCommand
                // maps.
                cfg.CreateMap<GeneralCommand, Version20.MethodBuilderEntity.Commands.GeneralCommand>();
                cfg.CreateMap<PolyCommand, Version20.MethodBuilderEntity.Commands.PolyCommand>();
                cfg.CreateMap<PolyPartCommand, Version20.MethodBuilderEntity.Commands.PolyPartCommand>();
                cfg.CreateMap<RegenerationCommand, Version20.MethodBuilderEntity.Commands.RegenerationCommand>();
                cfg.CreateMap<EjectTrayCommand, Version20.MethodBuilderEntity.Commands.EjectTrayCommand>();
                cfg.CreateMap<SingleCycleKineticsCommand, Version20.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>();
                cfg.CreateMap<SolventCorrectionClassicCommand, Version20.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>();
                cfg.CreateMap<WaitCommand, Version20.MethodBuilderEntity.Commands.WaitCommand>();
                // Last of the command leaf maps; each command type listed under BaseCommand has a
                // matching map in this group or in the immobilization group.
                cfg.CreateMap<WashCommand, Version20.MethodBuilderEntity.Commands.WashCommand>();
            });
            // Throws if any destination member in any registered map has no matching source member
            // and no explicit configuration, so a mismatch between the two versions is reported
            // once at initialization rather than as missing data after a conversion.
            config.AssertConfigurationIsValid();

            // The mapper is built only after validation succeeds, so an invalid configuration
            // never produces a mapper.
            return config.CreateMapper();
        }

        /// <summary>
        /// Builds a new version 20 object graph from the source; with null destination values
        /// allowed, a null source yields a null result.
        /// </summary>
        public Version20.MethodBuilderEntityRoot Convert(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntityRoot source)
        {
            // Resolves the map from the source's runtime type to the requested root type, which is
            // why the root pair is registered explicitly, and then recurses through all nested
            // members using the maps registered in Create.
            return _mapper.Map<Version20.MethodBuilderEntityRoot>(source);
        }
    }
}
