/*
 * Converts a Version17 method builder entity tree into its Version18 counterpart by copying it
 * member by member with AutoMapper. The constructor builds one mapper configuration for the root,
 * positioning, assay step, command, cycle and immobilization types. It validates that
 * configuration and keeps the resulting mapper for every later call to Convert. Include and
 * IncludeBase let objects reached through a base type or interface keep their runtime subtype.
 * After each assay step is mapped, a hook renumbers cycle instance ids in the step's two cycle run
 * collections so that ids of other steps' cycles do not collide with the step's own.
 */
using System.Linq;
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.Positions;
using Immobilization = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization;
using MethodBuilderEntityVersion = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion;
using Version17 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version17To18
{
    /// <summary>
    /// The mapper is the only state, and it is set once in the constructor, so one instance can
    /// convert any number of roots.
    /// </summary>
    public sealed class
        MethodBuilderEntityConverterVersion17To18 : IConverter<
            MethodBuilderEntityVersion.Version17.MethodBuilderEntityRoot,
            MethodBuilderEntityVersion.Version18.MethodBuilderEntityRoot>
    {
        /// <summary>
        /// Built from the validated configuration at the end of the constructor; Convert only reads
        /// it.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Every mapping rule is registered and checked here. An incompatible pair of Version17 and
        /// Version18 types therefore surfaces as an exception when the converter is constructed,
        /// not during a conversion.
        /// </summary>
        public MethodBuilderEntityConverterVersion17To18()
        {
            // The configuration object is local; only the mapper created from it is kept.
            var mapperConfig =
                new MapperConfiguration(delegate(IMapperConfigurationExpression c)
                {
                    // With this set, a null collection in a Version17 object stays null in the
                    // Version18 object instead of becoming an empty collection, so missing and
                    // empty remain distinguishable after conversion.
                    c.AllowNullCollections = true;
                    // Null source members are written as null rather than being replaced by newly
                    // constructed destination objects.
                    c.AllowNullDestinationValues = true;

                    // Entry map used by Convert; nested members of the root are mapped through the
                    // type maps registered below.
                    c.CreateMap<MethodBuilderEntityVersion.Version17.MethodBuilderEntityRoot,
                        MethodBuilderEntityVersion.Version18.MethodBuilderEntityRoot>();

                    #region PositioningEntity

                    // 17 -> 18
                    c.CreateMap<Version17.PositioningEntity.ConcentrationUnit, ConcentrationUnit>();
                    c.CreateMap<Version17.PositioningEntity.PositioningGroupType, PositioningGroupType
                    >();
                    c.CreateMap<Version17.PositioningEntity.PositioningDirection, PositioningDirection>();
                    c.CreateMap<Version17.PositioningEntity.VialAffinity, VialAffinity>();
                    c.CreateMap<Version17.PositioningEntity.PositioningGroup, PositioningGroup>();
                    c.CreateMap<Version17.PositioningEntity.FullPlateStrategy, FullPlateStrategy>();
                    c.CreateMap<Version17.PositioningEntity.PositioningVialRowDirection,
                        PositioningVialRowDirection>();
                    c.CreateMap<Version17.PositioningEntity.PositioningMode, PositioningMode>();
                    c.CreateMap<Version17.PositioningEntity.PlateDefinition, PlateDefinition>();
                    c.CreateMap<Version17.PositioningEntity.PositioningSettings, PositioningSettings>();
                    // Open generic map: any closed PositioningValue<T> from Version17 maps to the
                    // Version18 PositioningValue<T> with the same type argument, so no separate
                    // map is needed for each T.
                    c.CreateMap(typeof(Version17.PositioningEntity.PositioningValue<>),
                        typeof(PositioningValue<>));
                    c.CreateMap<Version17.PositioningEntity.PositionRowType,
                        PositionRowType>();
                    // Include makes a source declared as PositioningVial whose runtime type is
                    // EmptyPositioningVial come out as an EmptyPositioningVial rather than a plain
                    // PositioningVial. The derived pair still needs its own map, registered on the
                    // next line.
                    c.CreateMap<Version17.PositioningEntity.PositioningVial,
                            PositioningVial>()
                        .Include<Version17.PositioningEntity.EmptyPositioningVial, EmptyPositioningVial>();
                    c.CreateMap<Version17.PositioningEntity.EmptyPositioningVial, EmptyPositioningVial>();
                    c.CreateMap<Version17.PositioningEntity.PositioningVialVariable, PositioningVialVariable>();

                    #region Positions

                    // Concrete position types used by the positioning entity, mapped one to one.
                    c.CreateMap<Version17.PositioningEntity.Positions.Bottle, Bottle>();
                    c.CreateMap<Version17.PositioningEntity.Positions.HotelPosition, HotelPosition>();
                    c.CreateMap<Version17.PositioningEntity.Positions.InjectPosition, InjectPosition>();
                    c.CreateMap<Version17.PositioningEntity.Positions.VialPosition, VialPosition>();

                    #endregion

                    #endregion

                    // Enum types get explicit maps alongside the classes that use them.
                    c.CreateMap<Version17.MethodBuilderEntity.AssayStepType, AssayStepType>();
                    c.CreateMap<Version17.MethodBuilderEntity.RecurrenceType, RecurrenceType>();
                    // The immobilization and temperature subtypes are dispatched to their own
                    // Version18 types. The AfterMap hook runs once the destination step and its
                    // collections are filled. It renumbers cycle instance ids on the Version18
                    // objects and leaves the Version17 source step unchanged.
                    c.CreateMap<Version17.MethodBuilderEntity.AssayStep, AssayStep>()
                        .Include<Version17.MethodBuilderEntity.Immobilization.AssayStepImmobilization,
                            Immobilization.AssayStepImmobilization>()
                        .Include<Version17.MethodBuilderEntity.AssayStepTemperatures, AssayStepTemperatures>()
                        .AfterMap(FixUpInstanceIdsForAssayStep);
                    c.CreateMap<Version17.MethodBuilderEntity.AssayStepCycleRunCollection,
                        AssayStepCycleRunCollection>();
                    c.CreateMap<Version17.MethodBuilderEntity.AssayStepCollection, AssayStepCollection>();
                    c.CreateMap<Version17.MethodBuilderEntity.AssayStepTemperatures, AssayStepTemperatures>();
                    c.CreateMap<Version17.MethodBuilderEntity.InjectionType, InjectionType>();
                    c.CreateMap<Version17.MethodBuilderEntity.CommandType, CommandType>();
                    // Each Include names a concrete command type so that a member declared as
                    // BaseCommand, such as an entry of a command collection, is mapped with the
                    // map of its runtime subtype. A subtype absent from this list is not
                    // dispatched to its own map when reached through a BaseCommand member.
                    c.CreateMap<Version17.MethodBuilderEntity.BaseCommand, BaseCommand>()
                        .Include<Version17.MethodBuilderEntity.Commands.AbaCommand, AbaCommand>()
                        .Include<Version17.MethodBuilderEntity.Commands.AnalyteCommand,
                            AnalyteCommand>()
                        .Include<Version17.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand,
                            Immobilization.BaseImmobilizationCommand>()
                        .Include<Version17.MethodBuilderEntity.Commands.CaptureCommand, CaptureCommand>()
                        .Include<Version17.MethodBuilderEntity.Commands.CarryOverCommand, CarryOverCommand>()
                        .Include<Version17.MethodBuilderEntity.Commands.DualCommand, DualCommand>()
                        .Include<Version17.MethodBuilderEntity.Commands.DualPartACommand, DualPartACommand>()
                        .Include<Version17.MethodBuilderEntity.Commands.EjectTrayCommand, EjectTrayCommand>()
                        .Include<Version17.MethodBuilderEntity.Commands.EnhancementCommand,
                            EnhancementCommand>()
                        .Include<Version17.MethodBuilderEntity.Commands.GeneralCommand, GeneralCommand>()
                        .Include<Version17.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand,
                            Immobilization.InjectImmobilizationCommand>()
                        .Include<Version17.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand,
                            Immobilization.LigandAimForImmobilizationCommand>()
                        .Include<Version17.MethodBuilderEntity.Immobilization.LigandTestInjectCommand,
                            Immobilization.LigandTestInjectCommand>()
                        .Include<Version17.MethodBuilderEntity.Commands.RegenerationCommand,
                            RegenerationCommand>()
                        .Include<Version17.MethodBuilderEntity.Commands.SingleCycleKineticsCommand,
                            SingleCycleKineticsCommand>()
                        .Include<Version17.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand,
                            SolventCorrectionClassicCommand>()
                        .Include<Version17.MethodBuilderEntity.Commands.WaitCommand, WaitCommand>()
                        .Include<Version17.MethodBuilderEntity.Commands.WashCommand, WashCommand>()
                        .Include<Version17.MethodBuilderEntity.Immobilization.WashImmobilizationCommand,
                            Immobilization.WashImmobilizationCommand>();
                    c.CreateMap<Version17.MethodBuilderEntity.ChannelSelection, ChannelSelection>();
                    c.CreateMap<Version17.MethodBuilderEntity.MethodRunInjectionControlType,
                        MethodRunInjectionControlType>();
                    // IncludeBase is the reverse of Include: it attaches this concrete map to the
                    // interface map below. A member typed as ICommandChannelCycleData is then
                    // mapped according to the runtime type of the source object.
                    c.CreateMap<Version17.MethodBuilderEntity.CommandChannelCycleDataMapped,
                            CommandChannelCycleDataMapped>()
                        .IncludeBase<Version17.MethodBuilderEntity.ICommandChannelCycleData, ICommandChannelCycleData>();
                    c.CreateMap<Version17.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics,
                            CommandChannelCycleDataMappedSingleCycleKinetics>()
                        .IncludeBase<Version17.MethodBuilderEntity.ICommandChannelCycleData,
                            ICommandChannelCycleData>();
                    // Base map for the interface; the three concrete cycle data maps register
                    // themselves against it with IncludeBase.
                    c.CreateMap<Version17.MethodBuilderEntity.ICommandChannelCycleData,
                        ICommandChannelCycleData>();
                    c.CreateMap<Version17.MethodBuilderEntity.CommandChannelCycleData, CommandChannelCycleData>()
                        .IncludeBase<Version17.MethodBuilderEntity.ICommandChannelCycleData,
                            ICommandChannelCycleData>();
                    c.CreateMap<Version17.MethodBuilderEntity.CommandCycleData, CommandCycleData>();
                    // Same arrangement as the cycle data interface: the three concrete position
                    // row maps that follow attach to this interface map through IncludeBase.
                    c.CreateMap<Version17.MethodBuilderEntity.ICommandPositionRow, ICommandPositionRow>();
                    c.CreateMap<Version17.MethodBuilderEntity.CommandPositionRow, CommandPositionRow>()
                        .IncludeBase<Version17.MethodBuilderEntity.ICommandPositionRow, ICommandPositionRow>();
                    c.CreateMap<Version17.MethodBuilderEntity.CommandPositionRowMapped, CommandPositionRowMapped>()
                        .IncludeBase<Version17.MethodBuilderEntity.ICommandPositionRow, ICommandPositionRow>();
                    c.CreateMap<Version17.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics,
                            CommandPositionRowMappedSingleCycleKinetics>()
                        .IncludeBase<Version17.MethodBuilderEntity.ICommandPositionRow, ICommandPositionRow>();
                    c.CreateMap<Version17.MethodBuilderEntity.ConcentrationUnitSetting, ConcentrationUnitSetting>();
                    c.CreateMap<Version17.MethodBuilderEntity.ControlTypeSolution, ControlTypeSolution>();
                    c.CreateMap<Version17.MethodBuilderEntity.CycleDataRow, CycleDataRow>();
                    c.CreateMap<Version17.MethodBuilderEntity.CycleInstance, CycleInstance>();
                    // An ImmobilizationCycleTemplate reached through a CycleTemplate member keeps
                    // its subtype.
                    c.CreateMap<Version17.MethodBuilderEntity.CycleTemplate, CycleTemplate>()
                        .Include<Version17.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate,
                            Immobilization.ImmobilizationCycleTemplate>();
                    c.CreateMap<Version17.MethodBuilderEntity.FlowPathValue, FlowPathValue>();
                    c.CreateMap<Version17.MethodBuilderEntity.TotalVolumeGridSortOrder, TotalVolumeGridSortOrder>();
                    // An ImmobilizationMethod held where a Method is expected is mapped as an
                    // ImmobilizationMethod.
                    c.CreateMap<Version17.MethodBuilderEntity.Method, Method>()
                        .Include<Version17.MethodBuilderEntity.Immobilization.ImmobilizationMethod,
                            Immobilization.ImmobilizationMethod>();
                    c.CreateMap<Version17.MethodBuilderEntity.Immobilization.ImmobilizationStepType,
                        Immobilization.ImmobilizationStepType>();
                    c.CreateMap<Version17.MethodBuilderEntity.Immobilization.AssayStepImmobilization,
                        Immobilization.AssayStepImmobilization>();
                    // Immobilization commands can be reached through a BaseImmobilizationCommand
                    // member as well as through BaseCommand, so the same four subtypes are
                    // included here as well.
                    c.CreateMap<Version17.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand,
                            Immobilization.BaseImmobilizationCommand>()
                        .Include<Version17.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand,
                            Immobilization.InjectImmobilizationCommand>()
                        .Include<Version17.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand,
                            Immobilization.LigandAimForImmobilizationCommand>()
                        .Include<Version17.MethodBuilderEntity.Immobilization.LigandTestInjectCommand,
                            Immobilization.LigandTestInjectCommand>()
                        .Include<Version17.MethodBuilderEntity.Immobilization.WashImmobilizationCommand,
                            Immobilization.WashImmobilizationCommand>();
                    c.CreateMap<Version17.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate,
                        Immobilization.ImmobilizationCycleTemplate>();
                    c.CreateMap<Version17.MethodBuilderEntity.Immobilization.ImmobilizationMethod,
                        Immobilization.ImmobilizationMethod>();
                    c.CreateMap<Version17.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand,
                        Immobilization.InjectImmobilizationCommand>();
                    c.CreateMap<Version17.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand,
                        Immobilization.LigandAimForImmobilizationCommand>();
                    c.CreateMap<Version17.MethodBuilderEntity.Immobilization.LigandTestInjectCommand,
                        Immobilization.LigandTestInjectCommand>();
                    c.CreateMap<Version17.MethodBuilderEntity.Immobilization.WashImmobilizationCommand,
                        Immobilization.WashImmobilizationCommand>();
                    c.CreateMap<Version17.MethodBuilderEntity.CycleRunList.CycleRunListSettings,
                        CycleRunListSettings>();
                    c.CreateMap<Version17.MethodBuilderEntity.CycleRunList.ColumnDefinition, ColumnDefinition>();
                    c.CreateMap<Version17.MethodBuilderEntity.Commands.AbaCommand, AbaCommand>();
                    // A GeneralCommand held in an AnalyteCommand member is mapped as a
                    // GeneralCommand rather than as a plain AnalyteCommand.
                    c.CreateMap<Version17.MethodBuilderEntity.Commands.AnalyteCommand, AnalyteCommand>()
                        .Include<Version17.MethodBuilderEntity.Commands.GeneralCommand, GeneralCommand>();
                    c.CreateMap<Version17.MethodBuilderEntity.Commands.CaptureCommand, CaptureCommand>();
                    c.CreateMap<Version17.MethodBuilderEntity.Commands.CarryOverCommand, CarryOverCommand>();
                    c.CreateMap<Version17.MethodBuilderEntity.Commands.VariableValueType, VariableValueType>();
                    c.CreateMap<Version17.MethodBuilderEntity.Commands.CustomVariable, CustomVariable>();
                    c.CreateMap<Version17.MethodBuilderEntity.Commands.DualCommand, DualCommand>();
                    c.CreateMap<Version17.MethodBuilderEntity.Commands.DualPartACommand, DualPartACommand>();
                    c.CreateMap<Version17.MethodBuilderEntity.Commands.EnhancementCommand, EnhancementCommand>();
                    c.CreateMap<Version17.MethodBuilderEntity.Commands.GeneralCommand, GeneralCommand>();
                    c.CreateMap<Version17.MethodBuilderEntity.Commands.RegenerationCommand, RegenerationCommand>();
                    c.CreateMap<Version17.MethodBuilderEntity.Commands.EjectTrayCommand, EjectTrayCommand>();
                    c.CreateMap<Version17.MethodBuilderEntity.Commands.SingleCycleKineticsCommand,
                        SingleCycleKineticsCommand>();
                    c.CreateMap<Version17.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand,
                        SolventCorrectionClassicCommand>();
                    c.CreateMap<Version17.MethodBuilderEntity.Commands.WaitCommand, WaitCommand>();
                    c.CreateMap<Version17.MethodBuilderEntity.Commands.WashCommand, WashCommand>();
                });
            // Throws if any Version18 destination member has neither a matching source member nor
            // a configured rule. A field added to the Version18 model without a Version17
            // counterpart therefore stops the converter from being constructed.
            mapperConfig.AssertConfigurationIsValid();
            _mapper = mapperConfig.CreateMapper();
        }

        /// <summary>
        /// Renumbers InstanceId for the cycles in target that do not belong to stepToNotTouch,
        /// starting just above the highest id among that step's own cycles. A null stepToNotTouch
        /// means the kept cycles are those whose AssayStepId is null. A null collection is returned
        /// unchanged.
        /// </summary>
        private static void FixInstanceIdsForAssaySteps(
            AssayStepCycleRunCollection target,
            AssayStep stepToNotTouch)
        {
            if (target is null) return;

            // The key joins AssayStepType and NameIdentifier with an underscore, in the form
            // compared against each cycle's AssayStepId.
            var stepId = stepToNotTouch is null
                ? null
                : $"{stepToNotTouch.AssayStepType.ToString()}_{stepToNotTouch.NameIdentifier.ToString()}";

            // This is a deferred query. It is enumerated by Any and Max on the next line before
            // any InstanceId changes, and its filter reads only AssayStepId, which the loop below
            // never writes.
            var stepCycles = target.Where(cycle => cycle.AssayStepId == stepId);
            // Example: if the step's own cycles have ids 0, 1 and 2, the first free id is 3. If
            // the step owns no cycle in the collection, numbering starts at 0.
            var freeInstanceId = stepCycles.Any() ? stepCycles.Max(e => e.InstanceId) + 1 : 0;
            // Cycles of other steps are numbered consecutively in collection order, and their old
            // ids are discarded. Continuing the example, two foreign cycles with ids 0 and 1
            // become 3 and 4, while the step's own cycles keep 0 to 2.
            foreach (var cycle in target.Where(cycle => cycle.AssayStepId != stepId))
                cycle.InstanceId = freeInstanceId++;
        }

        /// <summary>
        /// AfterMap callback: the source parameter is not read, and only the mapped Version18 step
        /// is adjusted.
        /// </summary>
        private static void FixUpInstanceIdsForAssayStep(
            Version17.MethodBuilderEntity.AssayStep source,
            AssayStep target)
        {
            // With no step passed, only cycles whose AssayStepId is null keep their ids. Every
            // cycle tagged with a step id is renumbered after them; for example, three tagged
            // cycles and no untagged ones become 0, 1 and 2.
            FixInstanceIdsForAssaySteps(target.CycleRunCollection, null);
            // In the total collection, this step's own cycles keep their ids and cycles of other
            // steps are moved above them.
            FixInstanceIdsForAssaySteps(target.TotalCycleRunCollection, target);
        }

        /// <summary>
        /// Maps the whole Version17 tree in one call through the root map, applying the subtype
        /// dispatch and assay step renumbering set up in the constructor.
        /// </summary>
        public MethodBuilderEntityVersion.Version18.MethodBuilderEntityRoot Convert(
            MethodBuilderEntityVersion.Version17.MethodBuilderEntityRoot source)
        {
            return _mapper.Map<MethodBuilderEntityVersion.Version18.MethodBuilderEntityRoot>(source);
        }
    }
}
