/*
 * Upgrades a version-18 method builder object graph into the matching version-19 types. One
 * AutoMapper configuration copies every shared type across. It is built and validated once into a
 * static mapper, and Convert only runs that mapper on the root. The model changes that go beyond a
 * member-for-member copy happen in an after-map hook on Method, which gets both the old and the
 * new Method. For methods that are not immobilization methods, the hook appends a PolyCommand
 * concentration unit setting, then walks the steps twice: first it gives each dual command in the
 * cycle templates a new second part, then it moves cycle-instance position rows onto that part.
 */
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Extensions;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.Positions;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.Positions;
using Common.Common.DAL.Entity.Version;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version18To19
{
    /// <summary>
    /// Implements IConverter for this pair of root types. It holds no instance state, so one
    /// instance can be reused, and all work goes through the shared static mapper.
    /// </summary>
    public sealed class MethodBuilderEntityConverterVersion18To19 : IConverter<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntityRoot,
      Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntityRoot>
    {
        /// <summary>
        /// Built once, the first time the type is used. If the configuration check in Create throws
        /// here, the exception arrives wrapped in a TypeInitializationException and the converter
        /// type stays unusable for the rest of the process.
        /// </summary>
        private static readonly IMapper _mapper = Create();

        /// <summary>
        /// Builds and validates a new mapper on every call; the converter itself calls it only
        /// once, through the static field. Every class reachable from the version-19 root needs a
        /// matching CreateMap below, or the validity check at the end throws.
        /// </summary>
        public static IMapper Create()
        {
            // All maps share one configuration, so nested members, such as the commands inside an
            // assay step's cycle template, find their element maps within a single Map call.
            MapperConfiguration config = new MapperConfiguration(c =>
            {
                // With this set, a null collection in the version-18 object stays null in the
                // version-19 object instead of becoming an empty list. That is why the after-map
                // code below guards AssaySteps, ChildSteps?.StepList and ConcentrationUnitSettings
                // against null.
                c.AllowNullCollections = true;
                // A null source member maps to null rather than to a newly created destination
                // object.
                c.AllowNullDestinationValues = true;
                // Entry map used by Convert. The root's members are filled through the maps that
                // follow, matched by property name.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntityRoot, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntityRoot>();
                // The positioning-model types below map one-to-one, with no member overrides; they
                // are listed before the method types that refer to them.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.ConcentrationUnit, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.ConcentrationUnit>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.PositioningGroupType, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.PositioningGroupType>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.PositioningDirection, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.PositioningDirection>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.VialAffinity, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.VialAffinity>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.PositioningGroup, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.PositioningGroup>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.FullPlateStrategy, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.FullPlateStrategy>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.PositioningVialRowDirection, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.PositioningVialRowDirection>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.PositioningMode, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.PositioningMode>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.PlateDefinition, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.PlateDefinition>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.PositioningSettings, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.PositioningSettings>();
                // Open generic map: AutoMapper closes it for each concrete type argument it meets
                // while mapping, so no per-argument map is needed.
                c.CreateMap(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.PositioningValue<>), typeof(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.PositioningValue<>));
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.PositionRowType, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.PositionRowType>();
                // Include makes the mapper choose the EmptyPositioningVial map when a member typed
                // as PositioningVial holds an EmptyPositioningVial, so the subtype survives the
                // conversion. The derived pair still needs its own CreateMap, given on the next
                // line.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.PositioningVial, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.PositioningVial>()
                    .Include<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.EmptyPositioningVial, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.EmptyPositioningVial>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.EmptyPositioningVial, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.EmptyPositioningVial>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.PositioningVialVariable, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.PositioningVialVariable>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.Positions.Bottle, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.Positions.Bottle>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.Positions.HotelPosition, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.Positions.HotelPosition>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.Positions.InjectPosition, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.Positions.InjectPosition>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity.Positions.VialPosition, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.Positions.VialPosition>();
                // Step and recurrence types; AssayStep, just below, dispatches by runtime type to
                // the immobilization and temperature step maps.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.AssayStepType, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.AssayStepType>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.RecurrenceType, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.RecurrenceType>();
                // Without these Include calls, an AssayStepImmobilization or AssayStepTemperatures
                // stored in an AssayStep member would be mapped as a plain AssayStep and lose its
                // extra members.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.AssayStep, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.AssayStep>()
                    .Include<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.AssayStepImmobilization, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.AssayStepImmobilization>()
                    .Include<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.AssayStepTemperatures, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.AssayStepTemperatures>();
                // FixDualCommands later reads these collections by index and pairs old and new
                // entries at the same position, so both must hold the same elements in the same
                // order.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.AssayStepCycleRunCollection, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.AssayStepCycleRunCollection>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.AssayStepCollection, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.AssayStepCollection>();
                // Derived-type map required by the AssayStepTemperatures Include above.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.AssayStepTemperatures, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.AssayStepTemperatures>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.InjectionType, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.InjectionType>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.CommandType, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandType>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.InjectionPart, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.InjectionPart>();
                // Every concrete command type reachable through a BaseCommand reference must be
                // listed here, or it is mapped as the base type. Version-18 types named without a
                // namespace come from the Version18 Commands using directive. DualPartACommand is
                // paired with the version-19 DualPartCommand, whose own map further down stamps it
                // as Part1.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.BaseCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.BaseCommand>()
                    .Include<AbaCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.AbaCommand>()
                    .Include<AnalyteCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.AnalyteCommand>()
                    .Include<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                    .Include<CaptureCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.CaptureCommand>()
                    .Include<CarryOverCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.CarryOverCommand>()
                    .Include<DualCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.DualCommand>()
                    .Include<DualPartACommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.DualPartCommand>()
                    .Include<EjectTrayCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.EjectTrayCommand>()
                    .Include<EnhancementCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.EnhancementCommand>()
                    .Include<GeneralCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.GeneralCommand>()
                    .Include<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
                    .Include<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand>()
                    .Include<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.LigandTestInjectCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.LigandTestInjectCommand>()
                    .Include<PolyCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.PolyCommand>()
                    .Include<PolyPartCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.PolyPartCommand>()
                    .Include<RegenerationCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.RegenerationCommand>()
                    .Include<SingleCycleKineticsCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>()
                    .Include<SolventCorrectionClassicCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>()
                    .Include<WaitCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.WaitCommand>()
                    .Include<WashCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.WashCommand>()
                    .Include<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();
                // Channel selection and injection-control types carry over without overrides.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.ChannelSelection, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.ChannelSelection>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.MethodRunInjectionControlType, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.MethodRunInjectionControlType>();
                // IncludeBase pulls in the member configuration of the ICommandChannelCycleData
                // map and registers this class as one of its derived maps.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.CommandChannelCycleDataMapped, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandChannelCycleDataMapped>()
                    .IncludeBase<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.ICommandChannelCycleData, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.ICommandChannelCycleData>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics>()
                    .IncludeBase<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.ICommandChannelCycleData, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.ICommandChannelCycleData>();
                // Map for the interface itself. Through the IncludeBase calls around it, a channel
                // held as ICommandChannelCycleData is mapped to the version-19 class that matches
                // the source's concrete class.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.ICommandChannelCycleData, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.ICommandChannelCycleData>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.CommandChannelCycleData, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandChannelCycleData>()
                    .IncludeBase<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.ICommandChannelCycleData, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.ICommandChannelCycleData>();
                // Each CommandCycleData ties a command to its position rows and child entries;
                // FixCycleInstances rearranges these objects after mapping.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.CommandCycleData, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandCycleData>();
                // Same interface-plus-IncludeBase pattern as the channel data: rows held as
                // ICommandPositionRow map to the version-19 row class that matches the source's
                // concrete class.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.ICommandPositionRow, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.ICommandPositionRow>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.CommandPositionRow, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandPositionRow>()
                    .IncludeBase<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.ICommandPositionRow, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.ICommandPositionRow>();
                // Mapped row variant, registered under the interface map in the same way as
                // CommandPositionRow.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.CommandPositionRowMapped, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandPositionRowMapped>().IncludeBase<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.ICommandPositionRow, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.ICommandPositionRow>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics>()
                    .IncludeBase<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.ICommandPositionRow, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.ICommandPositionRow>();
                // Existing concentration unit settings are copied as they are; the after-map hook
                // then appends one more entry for PolyCommand.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.ConcentrationUnitSetting, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.ConcentrationUnitSetting>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.ControlTypeSolution, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.ControlTypeSolution>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.CycleDataRow, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CycleDataRow>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.CycleInstance, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CycleInstance>();
                // Keeps an ImmobilizationCycleTemplate as that subtype when it sits in a
                // CycleTemplate member.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.CycleTemplate, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CycleTemplate>()
                    .Include<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.FlowPathValue, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.FlowPathValue>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.TotalVolumeGridSortOrder, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.TotalVolumeGridSortOrder>();
                // AfterMap runs once the whole Method, including its steps and commands, has been
                // mapped, and hands the hook both the version-18 source and the version-19 result.
                // The Include keeps an ImmobilizationMethod as that subtype; the hook itself skips
                // that case.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Method, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Method>()
                    .AfterMap(AddPolyCommandConcentrationUnitSetting)
                    .Include<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.ImmobilizationMethod, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();
                // Immobilization types; each derived class named in an Include above needs its own
                // map here.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.ImmobilizationStepType, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.ImmobilizationStepType>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.AssayStepImmobilization, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();
                // Repeats the immobilization part of the BaseCommand Include list, so a member
                // typed as BaseImmobilizationCommand also dispatches to its concrete subtype.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                    .Include<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
                    .Include<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand>()
                    .Include<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.LigandTestInjectCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.LigandTestInjectCommand>()
                    .Include<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();
                // The cycle template and method subtypes named in earlier Include calls get their
                // own maps here.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.ImmobilizationMethod, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.LigandTestInjectCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.LigandTestInjectCommand>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();
                // Cycle run list settings and column definitions carry over unchanged.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.CycleRunList.CycleRunListSettings, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CycleRunList.CycleRunListSettings>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.CycleRunList.ColumnDefinition, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CycleRunList.ColumnDefinition>();
                // Command maps: each version-18 command pairs with the version-19 class of the
                // same name, except DualPartACommand.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.AbaCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.AbaCommand>();
                // GeneralCommand is also registered as derived from AnalyteCommand, so one stored
                // in an AnalyteCommand-typed member keeps its GeneralCommand type.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.AnalyteCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.AnalyteCommand>()
                    .Include<GeneralCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.GeneralCommand>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.CaptureCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.CaptureCommand>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.CarryOverCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.CarryOverCommand>();
                // Custom variables map straight across.
                // SetCustomVariablesOfBothInjectsToSameForDual later copies their values from one
                // channel to another.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.VariableValueType, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.VariableValueType>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.CustomVariable, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.CustomVariable>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.DualCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.DualCommand>();
                // Every mapped part A command is stamped Part1 through UseValue, whatever the
                // source holds. FixDualCommand builds the Part2 sibling by hand from the old dual
                // command's own fields.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.DualPartACommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.DualPartCommand>().ForMember(target => target.InjectionPart, option => option.UseValue(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.InjectionPart.Part1));
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.EnhancementCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.EnhancementCommand>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.GeneralCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.GeneralCommand>();
                // PolyCommand maps without member overrides; the after-map hook adds a
                // concentration unit setting for this command type separately.
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.PolyCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.PolyCommand>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.PolyPartCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.PolyPartCommand>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.RegenerationCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.RegenerationCommand>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.EjectTrayCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.EjectTrayCommand>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.WaitCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.WaitCommand>();
                c.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.WashCommand, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.WashCommand>();
            });
            // Throws AutoMapperConfigurationException when a destination member in the maps above
            // has no source, so an unmatched version-19 property fails when the mapper is built
            // rather than partway through a conversion.
            config.AssertConfigurationIsValid();

            // The returned mapper carries the finished configuration and is the instance the
            // static field keeps.
            return config.CreateMapper();
        }

        /// <summary>
        /// Gives every non-immobilization method a PolyCommand unit of PercentV2, then splits its
        /// dual commands. A null ConcentrationUnitSettings is left null. The setting is appended
        /// even if one for PolyCommand already exists, so an already-upgraded method would get a
        /// duplicate.
        /// </summary>
        private static void AddPolyCommandConcentrationUnitSetting(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Method oldVersion, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Method newVersion)
        {
            // Because of the Method map's Include, this hook can also run for an
            // ImmobilizationMethod destination. Such methods get neither the PolyCommand setting
            // nor the dual-command split.
            if (newVersion is Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization.ImmobilizationMethod)
                return;

            // Example: a settings list holding two entries ends up with three, the last for
            // PolyCommand with PercentV2.
            newVersion.ConcentrationUnitSettings?.Add(new Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.ConcentrationUnitSetting
            {
                CommandType = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandType.PolyCommand,
                ConcentrationUnitType = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.ConcentrationUnit.PercentV2
            });

            // Runs after the whole method graph is mapped, so every assay step, cycle template and
            // cycle instance already exists in both versions when FixDualCommands pairs them by
            // index.
            FixDualCommands(oldVersion, newVersion);
        }

        /// <summary>
        /// Makes two separate passes over the same steps. The first gives every dual command in the
        /// cycle templates its new part B child. The second rewires cycle-instance data to
        /// ChildCommands[1] of the dual commands, the index where the first pass appends part B to
        /// a dual command that arrives with one child.
        /// </summary>
        private static void FixDualCommands(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Method oldMethod,
            Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Method newMethod)
        {
            // Comparing with a null Count gives false, so a method with no AssaySteps list skips
            // the loop. With three steps it runs for i = 0, 1 and 2.
            for (int i = 0; i < newMethod.AssaySteps?.Count; i++)
            {
                Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.AssayStep newAssayStep = newMethod.AssaySteps[i];
                // The old step is read at the same index; the mapper keeps list order, so index i
                // is the same step in both versions.
                Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.AssayStep oldAssayStep = oldMethod.AssaySteps[i];

                // Each step's CycleTemplate and CommandList must be non-null. Commands are paired
                // by position, so the third new command is handled with the third old one.
                for (int i1 = 0; i1 < newAssayStep.CycleTemplate.CommandList.Count; i1++)
                {
                    Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.BaseCommand newCommand = newAssayStep.CycleTemplate.CommandList[i1];
                    // FixDualCommand changes only pairs in which both commands are dual commands;
                    // all other commands pass through untouched.
                    FixDualCommand(oldAssayStep.CycleTemplate.CommandList[i1], newCommand);
                }

                // Child steps are optional. Only one level is walked, so a child step's own
                // ChildSteps are not visited.
                if (newAssayStep.ChildSteps?.StepList != null)
                {
                    for (int i1 = 0; i1 < newAssayStep.ChildSteps.Count; i1++)
                    {
                        Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.AssayStep newCSAssayStep = newAssayStep.ChildSteps[i1];
                        // The old child step is read at the same index, so the old step needs at
                        // least as many children as the new one.
                        Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.AssayStep oldCSAssayStep = oldAssayStep.ChildSteps[i1];
                        // Same positional command pairing as for the parent step.
                        for (int cycleTemplateCommandIndex = 0; cycleTemplateCommandIndex < newCSAssayStep.CycleTemplate.CommandList.Count; cycleTemplateCommandIndex++)
                        {
                            Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.BaseCommand newCommand = newCSAssayStep.CycleTemplate.CommandList[cycleTemplateCommandIndex];
                            FixDualCommand(oldCSAssayStep.CycleTemplate.CommandList[cycleTemplateCommandIndex], newCommand);
                        }
                    }
                }
            }

            // Second pass, run only after every template command in every step has been processed
            // by the first.
            for (int i = 0; i < newMethod.AssaySteps?.Count; i++)
            {
                Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.AssayStep newAssayStep = newMethod.AssaySteps[i];
                Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.AssayStep oldAssayStep = oldMethod.AssaySteps[i];

                // Top-level steps keep their instances in TotalCycleRunCollection; child steps
                // below use CycleRunCollection instead.
                for (int ii = 0; ii < newAssayStep.TotalCycleRunCollection.CycleInstanceList.Count; ii++)
                {
                    Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CycleInstance newCycleInstance = newAssayStep.TotalCycleRunCollection.CycleInstanceList[ii];
                    Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.CycleInstance oldCycleInstance = oldAssayStep.TotalCycleRunCollection.CycleInstanceList[ii];
                    // FixCycleInstances edits the version-19 instance in place.
                    FixCycleInstances(newCycleInstance);
                }

                if (newAssayStep.ChildSteps?.StepList != null)
                {
                    for (int i1 = 0; i1 < newAssayStep.ChildSteps.Count; i1++)
                    {
                        Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.AssayStep newCSAssayStep = newAssayStep.ChildSteps[i1];
                        Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.AssayStep oldCSAssayStep = oldAssayStep.ChildSteps[i1];
                        // Child steps' instances come from CycleRunCollection rather than
                        // TotalCycleRunCollection.
                        for (int ii = 0; ii < newCSAssayStep.CycleRunCollection.CycleInstanceList.Count; ii++)
                        {
                            Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CycleInstance newCycleInstance = newCSAssayStep.CycleRunCollection.CycleInstanceList[ii];
                            Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.CycleInstance oldCycleInstance = oldCSAssayStep.CycleRunCollection.CycleInstanceList[ii];
                            FixCycleInstances(newCycleInstance);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives part B of each dual command its own CommandCycleData holding the position rows.
        /// When the dual entry already has child entries, the new entry becomes one of its children
        /// and the two parts' injection variables are synced. Otherwise the rows' channels are
        /// pointed at part B and the new entry is appended as a sibling in the instance's list.
        /// </summary>
        private static void FixCycleInstances(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CycleInstance cycleInstance)
        {
            // Count is read on every pass, so entries appended in the else branch below are also
            // visited by this loop.
            for (int i = 0; i < cycleInstance.CycleDataRow.CommandCycleDataList.Count; i++)
            {
                Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandCycleData commandCycleData = cycleInstance.CycleDataRow.CommandCycleDataList[i];
                // Only dual command entries are split. The pattern variable gives access to
                // ChildCommands[1], the part B command, which must exist or the indexer throws.
                if (commandCycleData.Command is Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.DualCommand command)
                {
                    // Throws if ChildCommandCycleDataList is null. An entry with children is
                    // expected to hold exactly one, for part A, so the entry added below lands at
                    // index 1, where SetCustomVariablesOfBothInjectsToSameForDual looks for part
                    // B.
                    if (commandCycleData.ChildCommandCycleDataList.Any())
                    {
                        // Part B entry: starts with empty child and row lists and points at the
                        // dual command's second child.
                        Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandCycleData newCommandData = new()
                        {
                            ChildCommandCycleDataList = [],
                            Command = command.ChildCommands[1],
                            PositionRows = []
                        };
                        // The same row objects move to part B. AddRange copies references into the
                        // new list, so clearing the parent's list two lines below does not empty
                        // this one.
                        newCommandData.PositionRows.AddRange(commandCycleData.PositionRows);
                        // Example: children [part A] become [part A, part B].
                        commandCycleData.ChildCommandCycleDataList.Add(newCommandData);
                        // The dual entry keeps no rows of its own, so the rows now belong to part
                        // B only.
                        commandCycleData.PositionRows.Clear();
                        // Must run after the rows have moved, because it reads the injection row
                        // of child index 1.
                        SetCustomVariablesOfBothInjectsToSameForDual(commandCycleData);
                    }
                    else
                    {
                        // No child entries: the dual entry itself carries the rows. Each channel
                        // in them is first pointed at part B, then the rows move to a new sibling
                        // entry.
                        foreach (Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.ICommandPositionRow? positionRow in commandCycleData.PositionRows)
                        {
                            // Each row type is checked separately; a row of any other
                            // ICommandPositionRow implementation keeps its channels unchanged.
                            if (positionRow is Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandPositionRow commandPositionRow)
                            {
                                foreach (Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.ICommandChannelCycleData channel in commandPositionRow.Channels)
                                {
                                    UpdateCommandForDualPartBCommandCycleChannelData(channel, command);
                                }
                            }

                            // Mapped rows get the same retargeting as plain rows.
                            if (positionRow is Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandPositionRowMapped commandPositionRowMapped)
                            {
                                foreach (Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.ICommandChannelCycleData channel in commandPositionRowMapped.Channels)
                                {
                                    UpdateCommandForDualPartBCommandCycleChannelData(channel, command);
                                }
                            }
                        }

                        // Same part B entry as in the other branch, but it goes into the cycle
                        // instance's own list rather than becoming a child.
                        Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandCycleData newCommandData = new()
                        {
                            ChildCommandCycleDataList = [],
                            Command = command.ChildCommands[1],
                            PositionRows = []
                        };
                        newCommandData.PositionRows.AddRange(commandCycleData.PositionRows);
                        // Example: the list [dual(r1, r2)] becomes [dual(), partB(r1, r2)]. The
                        // new entry goes at the end of the list, not directly after the dual
                        // entry.
                        cycleInstance.CycleDataRow.CommandCycleDataList.Add(newCommandData);
                        // Clearing the dual entry's list leaves the moved rows in part B only.
                        commandCycleData.PositionRows.Clear();
                    }
                }
            }
        }

        // We need this as only the positionrow that has the correct concentration and molecular weight should contain the Dual Command with the correct contact time (needed for drawing the chart overview initially)
        private static void UpdateCommandForDualPartBCommandCycleChannelData(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.ICommandChannelCycleData channel, Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.DualCommand newDualCommand)
        {
            // Only the two concrete channel classes are retargeted; any other
            // ICommandChannelCycleData implementation passes through untouched. Throws if the dual
            // command has fewer than two children.
            if (channel is Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandChannelCycleData command)
            {
                command.Command = newDualCommand.ChildCommands[1];
            }

            // Separate check, so a channel of the mapped class is also pointed at part B.
            if (channel is Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandChannelCycleDataMapped commandMapped)
            {
                commandMapped.Command = newDualCommand.ChildCommands[1];
            }
        }

        /// <summary>
        /// Builds the part B child of a dual command from the version-18 dual command's values and
        /// appends it to the mapped child list. After mapping, that list holds any old
        /// DualPartACommand children, now Part1 DualPartCommand objects. Nothing happens unless
        /// both the new and the old command are dual commands.
        /// </summary>
        private static void FixDualCommand(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.BaseCommand oldCommand,
          Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.BaseCommand newCommand)
        {
            if (newCommand is Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.DualCommand newVersion)
            {
                if (oldCommand is Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.DualCommand oldVersion)
                {
                    // A null child list means no part B is added for this command.
                    if (newVersion.ChildCommands == null)
                        return;

                    List<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.BaseCommand> newVersionChildCommands = newVersion.ChildCommands;
                    // Part2 marks this as the second injection part; the mapped part A carries
                    // Part1.
                    Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.DualPartCommand newChildCommand = new()
                    { InjectionPart = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.InjectionPart.Part2 };

                    // Injection values come from the version-18 dual command itself: solution,
                    // contact time, concentration, molecular weight, flow rate and dissociation
                    // time, each with its Is...Variable flag.
                    newChildCommand.IsSolutionVariable = oldVersion.IsSolutionVariable;
                    newChildCommand.SolutionName = oldVersion.SolutionName;
                    newChildCommand.IsContactTimeVariable = oldVersion.IsContactTimeVariable;
                    newChildCommand.ContactTime = oldVersion.ContactTime;
                    newChildCommand.IsConcentrationVariable = oldVersion.IsConcentrationVariable;
                    newChildCommand.Concentration = oldVersion.Concentration;
                    newChildCommand.IsMolecularWeightVariable = oldVersion.IsMolecularWeightVariable;
                    newChildCommand.MolecularWeight = oldVersion.MolecularWeight;
                    // Part B takes the old predip flag here, before the parent dual command's flag
                    // is cleared further down.
                    newChildCommand.UsePredipPosition = oldVersion.UsePredipPosition;
                    newChildCommand.IsFlowRateVariable = oldVersion.IsFlowRateVariable;
                    newChildCommand.FlowRate = oldVersion.FlowRate;
                    newChildCommand.IsDissociationTimeVariable = oldVersion.IsDissociationTimeVariable;
                    newChildCommand.DissociationTime = oldVersion.DissociationTime;
                    // Grouping, naming and flow path come from the already-mapped version-19 dual
                    // command, so part B shares them with its parent.
                    newChildCommand.PositioningGroup = newVersion.PositioningGroup;
                    newChildCommand.PredipGroup = newVersion.PredipGroup;
                    newChildCommand.Name = newVersion.Name;
                    newChildCommand.NameIdentifier = newVersion.NameIdentifier;
                    // Part B takes the dual command's own CommandType.
                    newChildCommand.CommandType = newVersion.CommandType;
                    // A fresh identifier keeps part B distinct from its parent and from part A,
                    // whose UniqueId values the mapper copied.
                    newChildCommand.UniqueId = Guid.NewGuid();
                    newChildCommand.FlowPathValue = newVersion.FlowPathValue;
                    // Example: children [part A] become [part A, part B]. If the list arrived
                    // empty, part B lands at index 0, and the next lines write the same values
                    // onto it again.
                    newVersionChildCommands.Add(newChildCommand);

                    // Fix DualPartA Command not using flowrate & dissociation time if actually not using the variable
                    newVersion.ChildCommands[0].IsFlowRateVariable = oldVersion.IsFlowRateVariable;
                    // Index 0 is taken to be part A. It receives the old dual command's flow rate
                    // and dissociation time settings, the same values part B got above.
                    newVersion.ChildCommands[0].FlowRate = oldVersion.FlowRate;
                    newVersion.ChildCommands[0].IsDissociationTimeVariable = oldVersion.IsDissociationTimeVariable;
                    // After these lines, the parent dual command's UsePredipPosition is set to
                    // false; only part B keeps the old value, copied earlier.
                    newVersion.ChildCommands[0].DissociationTime = oldVersion.DissociationTime;

                    // Fix DualPartA Command using predip position if not actually not using the variable
                    newVersion.UsePredipPosition = false;
                }
            }
        }

        // We need this to make positionrow util work : With the pos row we see which commands should be executed on which position,
        // with the commandCycleData we see what values (variables) should be used sort of linked to that first column (position row eg prime) with the values below
        private static void SetCustomVariablesOfBothInjectsToSameForDual(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandCycleData newVersion)
        {
            // Only runs for dual entries. The caller has just made ChildCommandCycleDataList [part
            // A, part B].
            if (newVersion.Command is Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands.DualCommand)
            {
                // OfType keeps only plain CommandPositionRow rows. Single then throws
                // InvalidOperationException when part B has no injection row of that type, or has
                // more than one.
                Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandPositionRow? partBPositionRow = newVersion.ChildCommandCycleDataList[1].PositionRows.OfType<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandPositionRow>().Single(row => row.PositionRowType == Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.PositionRowType.Injection);
                // Part A must likewise hold exactly one injection row of type CommandPositionRow.
                Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandPositionRow? partAPositionRow = newVersion.ChildCommandCycleDataList[0].PositionRows.OfType<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandPositionRow>().Single(row => row.PositionRowType == Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.PositionRowType.Injection);
                // Dissociation time & flowrate
                partAPositionRow.DissociationTime = partBPositionRow.DissociationTime;
                // Part A's injection row takes part B's flow rate along with its dissociation
                // time, so both injections run with the same values.
                partAPositionRow.FlowRate = partBPositionRow.FlowRate;

                // Channels are paired by index, and part B's count drives the loop. Part A needs
                // at least as many channels, and both channels at each index must be
                // CommandChannelCycleData, because as returns null for any other type.
                for (int i = 0; i < partBPositionRow.Channels.Count; i++)
                {
                    Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandChannelCycleData partBCommand = partBPositionRow.Channels[i] as Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandChannelCycleData;
                    Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandChannelCycleData partACommand = partAPositionRow.Channels[i] as Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandChannelCycleData;
                    // Clearing first leaves part A holding exactly part B's values, in part B's
                    // order, with none of its old ones; afterwards both lists hold the same
                    // elements.
                    partACommand.CustomVariableValues.Clear();
                    partACommand.CustomVariableValues.AddRange(partBCommand.CustomVariableValues);
                    // Part B's injection channels point at the part B command rather than at the
                    // dual command.
                    partBCommand.Command = newVersion.Command.ChildCommands[1];
                }

                // Dual PartA & PartB can have different pre dips
                Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandPositionRow? predipPositionRow = newVersion.ChildCommandCycleDataList[1].PositionRows.OfType<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandPositionRow>().FirstOrDefault(row => row.PositionRowType == Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.PositionRowType.PreinjectPredip);
                // The predip row is optional, so FirstOrDefault is used and a missing row skips
                // this block. Only part B's predip channels are retargeted; part A's stay as they
                // are.
                if (predipPositionRow is not null)
                {
                    for (int i = 0; i < predipPositionRow.Channels.Count; i++)
                    {
                        // Either concrete channel class is pointed at part B; any other channel
                        // type is left unchanged.
                        if (predipPositionRow.Channels[i] is Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandChannelCycleData command)
                        {
                            command.Command = newVersion.Command.ChildCommands[1];
                        }

                        if (predipPositionRow.Channels[i] is Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CommandChannelCycleDataMapped commandMapped)
                        {
                            commandMapped.Command = newVersion.Command.ChildCommands[1];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the whole version-18 root in one call, during which the after-map hook fires for
        /// each Method reached in the graph. A failing map or fix-up surfaces as an exception from
        /// this call.
        /// </summary>
        public Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntityRoot Convert(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntityRoot source)
        {
            // Under AutoMapper's null handling, a null source gives a null result.
            return _mapper.Map<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntityRoot>(source);
        }
    }
}
