/*
 * Converts a version 5 method builder entity graph into its version 6 form by building one
 * AutoMapper configuration in the constructor and then mapping the root object through it. The
 * constructor registers a map for each version 5 type and links derived maps to their base maps,
 * so that objects held under a base or interface type become the matching version 6 subtype. A few
 * destination values are fixed rather than copied. The configuration is validated before the
 * mapper is created, so a mismatch between the two type sets fails when the converter is built.
 * Convert then gives the root to the mapper, which walks the whole graph through the registered
 * maps.
 */
using System;
using AutoMapper;

using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5;
using Method = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Method;
using Immobilization_ImmobilizationMethod = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Immobilization.ImmobilizationMethod;
using ControlTypeSolution = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.ControlTypeSolution;
using CycleRunListSettings = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.CycleRunList.CycleRunListSettings;
using ColumnDefinition = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.CycleRunList.ColumnDefinition;
using PositioningSettings = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity.PositioningSettings;
using PlateDefinition = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity.PlateDefinition;
using PositioningGroup = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity.PositioningGroup;
using PositioningVial = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity.PositioningVial;
using EmptyPositioningVial = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity.EmptyPositioningVial;
using PositioningVialVariable = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity.PositioningVialVariable;
using HotelPosition = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity.Positions.HotelPosition;
using InjectPosition = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity.Positions.InjectPosition;
using VialPosition = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity.Positions.VialPosition;
using ChannelSelection = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.ChannelSelection;
using AssayStep = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.AssayStep;
using AssayStepImmobilization = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Immobilization.AssayStepImmobilization;
using AssayStepCollection = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.AssayStepCollection;
using CycleTemplateCollection = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.CycleTemplate;
using Immobilization_ImmobilizationCycleTemplate = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate;
using BaseCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.BaseCommand;
using Immobilization_BaseImmobilizationCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand;
using Immobilization_InjectImmobilizationCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand;
using Immobilization_WashImmobilizationCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Immobilization.WashImmobilizationCommand;
using AbaCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands.AbaCommand;
using AnalyteCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands.AnalyteCommand;
using CaptureCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands.CaptureCommand;
using CarryOverCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands.CarryOverCommand;
using CustomVariable = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands.CustomVariable;
using EnhancementCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands.EnhancementCommand;
using GeneralCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands.GeneralCommand;
using RegenerationCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands.RegenerationCommand;
using SingleCycleKineticsCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands.SingleCycleKineticsCommand;
using SolventCorrectionClassicCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand;
using WaitCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands.WaitCommand;
using WashCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands.WashCommand;
using DualCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands.DualCommand;
using DualPartACommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands.DualPartACommand;
using AssayStepCycleRunCollection = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.AssayStepCycleRunCollection;
using CycleInstance = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.CycleInstance;
using CycleDataRow = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.CycleDataRow;
using CommandCycleData = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.CommandCycleData;
using CommandPositionRow = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.CommandPositionRow;
using CommandPositionRowMapped = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.CommandPositionRowMapped;
using CommandPositionRowMappedSingleCycleKinetics = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics;
using CommandChannelCycleData = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.CommandChannelCycleData;
using CommandChannelCycleDataMappedSingleCycleKinetics = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics;
using CommandChannelCycleDataMapped = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.CommandChannelCycleDataMapped;
using ICommandPositionRow = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.ICommandPositionRow;
using ICommandChannelCycleData = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.ICommandChannelCycleData;

using MethodBuilderEntityRoot_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntityRoot;
using Method_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Method;
using Immobilization_ImmobilizationMethod_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization.ImmobilizationMethod;
using ControlTypeSolution_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.ControlTypeSolution;
using CycleRunListSettings_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CycleRunList.CycleRunListSettings;
using ColumnDefinition_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CycleRunList.ColumnDefinition;
using PositioningSettings_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity.PositioningSettings;
using PlateDefinition_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity.PlateDefinition;
using PositioningGroup_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity.PositioningGroup;
using PositioningVial_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity.PositioningVial;
using EmptyPositioningVial_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity.EmptyPositioningVial;
using PositioningVialVariable_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity.PositioningVialVariable;
using HotelPosition_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity.Positions.HotelPosition;
using InjectPosition_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity.Positions.InjectPosition;
using VialPosition_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity.Positions.VialPosition;
using ChannelSelection_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.ChannelSelection;
using AssayStep_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.AssayStep;
using AssayStepImmobilization_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization.AssayStepImmobilization;
using AssayStepCollection_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.AssayStepCollection;
using CycleTemplateCollection_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CycleTemplate;
using Immobilization_ImmobilizationCycleTemplate_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate;
using BaseCommand_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.BaseCommand;
using Immobilization_BaseImmobilizationCommand_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand;
using Immobilization_InjectImmobilizationCommand_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand;
using Immobilization_WashImmobilizationCommand_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization.WashImmobilizationCommand;
using AbaCommand_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.AbaCommand;
using AnalyteCommand_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.AnalyteCommand;
using CaptureCommand_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.CaptureCommand;
using CarryOverCommand_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.CarryOverCommand;
using CustomVariable_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.CustomVariable;
using EnhancementCommand_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.EnhancementCommand;
using GeneralCommand_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.GeneralCommand;
using RegenerationCommand_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.RegenerationCommand;
using SingleCycleKineticsCommand_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.SingleCycleKineticsCommand;
using SolventCorrectionClassicCommand_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand;
using WaitCommand_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.WaitCommand;
using WashCommand_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.WashCommand;
using DualCommand_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.DualCommand;
using DualPartACommand_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.DualPartACommand;
using AssayStepCycleRunCollection_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.AssayStepCycleRunCollection;
using CycleInstance_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CycleInstance;
using CycleDataRow_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CycleDataRow;
using CommandCycleData_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CommandCycleData;
using CommandPositionRow_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CommandPositionRow;
using CommandPositionRowMapped_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CommandPositionRowMapped;
using CommandPositionRowMappedSingleCycleKinetics_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics;
using CommandChannelCycleData_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CommandChannelCycleData;
using CommandChannelCycleDataMappedSingleCycleKinetics_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics;
using CommandChannelCycleDataMapped_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CommandChannelCycleDataMapped;
using ICommandPositionRow_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.ICommandPositionRow;
using ICommandChannelCycleData_V6 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.ICommandChannelCycleData;


namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version5To6
{
    /// <summary>
    /// converter for the method builder entity version 5.
    /// </summary>
    public class MethodBuilderEntityConverterVersion5To6
    {
        /// <summary>
        /// mapper
        /// </summary>
        private readonly global::AutoMapper.IMapper _mapper;

        /// <summary>
        /// initializes the method builder entity converter for the 5.version for the upcoming converting.
        /// </summary>
        public MethodBuilderEntityConverterVersion5To6()
        {
            // Each converter instance builds and validates its own configuration. That work is
            // paid once per construction and then reused by every Convert call on the same
            // instance through the readonly mapper field.
            var config = new MapperConfiguration(c =>
            {
                // A null collection in the source stays null in the version 6 object instead of
                // being replaced by an empty collection. Code that reads converted entities must
                // therefore still expect null lists wherever the version 5 data had them.
                c.AllowNullCollections = true;
                // A null source member is written as null into the destination rather than being
                // replaced by a newly created object. The one exception made here is the custom
                // reagent flask content of a method, which the Method map's AfterMap step fills
                // in.
                c.AllowNullDestinationValues = true;
                // Additive creation lets CreateMap be called more than once for the same type
                // pair, with later calls adding to the existing map. Without it the second
                // PositioningGroup registration further down would raise a duplicate map error
                // when the configuration is built.
                c.Advanced.AllowAdditiveTypeMapCreation = true;
                // The root map is the entry point for the whole conversion. Its members are
                // resolved through the type maps registered below, so every nested type that the
                // root reaches must have a map here, or validation fails.
                c.CreateMap<MethodBuilderEntityRoot, MethodBuilderEntityRoot_V6>();

                // Include makes an immobilization method that is held in a Method-typed member
                // come out as the version 6 immobilization method rather than as a plain
                // Method_V6, so subtype-only data is kept.
                c.CreateMap<Method, Method_V6>()
                    .Include<Immobilization_ImmobilizationMethod, Immobilization_ImmobilizationMethod_V6>()
                    .AfterMap((source, dest) =>
                    {
                        // The check runs after all members have been copied. With null destination
                        // values allowed, a null flask content would otherwise reach version 6 as
                        // null.
                        if (source.CustomReagentFlaskContent == null)
                        {
                            // A missing flask content becomes a new empty positioning vial. For
                            // example, a version 5 method with no flask content yields a version 6
                            // method whose flask content is an EmptyPositioningVial_V6 with
                            // default values, so readers of the converted method get an object
                            // instead of null.
                            dest.CustomReagentFlaskContent = new EmptyPositioningVial_V6();
                        }
                    });

                // The derived map targeted by the Include above. It has to be registered on its
                // own for the Include to find it at mapping time.
                c.CreateMap<Immobilization_ImmobilizationMethod, Immobilization_ImmobilizationMethod_V6>();

                // Plain member-by-member map. Any difference in member names between the two
                // versions would be caught by the validity check at the end of the constructor.
                c.CreateMap<ControlTypeSolution, ControlTypeSolution_V6>();

                // The run list settings and their column definitions are mapped separately, so
                // each column definition inside the settings is converted element by element
                // through the second map.
                c.CreateMap<CycleRunListSettings, CycleRunListSettings_V6>();
                c.CreateMap<ColumnDefinition, ColumnDefinition_V6>();

                // PreventSplitOfConcentrationSeries is always set to false, whatever the source
                // holds, so every converted positioning setting starts with it off. The explicit
                // MapFrom also satisfies the validity check, which throws for destination members
                // that are left without a source.
                c.CreateMap<PositioningSettings, PositioningSettings_V6>()
                    .ForMember(target => target.PreventSplitOfConcentrationSeries, opt => opt.MapFrom(src => false));

                // Plate definitions are copied member by member with no custom rules.
                c.CreateMap<PlateDefinition, PlateDefinition_V6>();

                // This pair is registered a second time further down. Additive map creation merges
                // both registrations into one map instead of rejecting the second.
                c.CreateMap<PositioningGroup, PositioningGroup_V6>();

                // An empty vial stored under a PositioningVial-typed member is turned into
                // EmptyPositioningVial_V6, so the empty marker survives conversion. The AfterMap
                // step on Method depends on that type being present in version 6.
                c.CreateMap<PositioningVial, PositioningVial_V6>()
                    .Include<EmptyPositioningVial, EmptyPositioningVial_V6>();
                // Derived map used by the Include above, and also used directly when a member is
                // declared with the empty vial type.
                c.CreateMap<EmptyPositioningVial, EmptyPositioningVial_V6>();

                // Vial variables are copied one to one.
                c.CreateMap<PositioningVialVariable, PositioningVialVariable_V6>();

                // The three position kinds are registered separately, so each converts only to its
                // own version 6 type.
                c.CreateMap<HotelPosition, HotelPosition_V6>();
                c.CreateMap<InjectPosition, InjectPosition_V6>();
                c.CreateMap<VialPosition, VialPosition_V6>();

                // Channel selections are copied member by member.
                c.CreateMap<ChannelSelection, ChannelSelection_V6>();

                // Immobilization assay steps held as AssayStep are dispatched to their own version
                // 6 type, so their extra members are converted too.
                c.CreateMap<AssayStep, AssayStep_V6>()
                    .Include<AssayStepImmobilization, AssayStepImmobilization_V6>();
                c.CreateMap<AssayStepImmobilization, AssayStepImmobilization_V6>();

                // The collection type is mapped as a whole, and each step inside it is converted
                // through the AssayStep map and its Include.
                c.CreateMap<AssayStepCollection, AssayStepCollection_V6>();

                // The CycleTemplateCollection alias names the version 5 CycleTemplate type. The
                // Include sends immobilization cycle templates to their own version 6 type.
                c.CreateMap<CycleTemplateCollection, CycleTemplateCollection_V6>()
                    .Include<Immobilization_ImmobilizationCycleTemplate, Immobilization_ImmobilizationCycleTemplate_V6>();

                c.CreateMap<Immobilization_ImmobilizationCycleTemplate, Immobilization_ImmobilizationCycleTemplate_V6>();


                // The base command map lists each directly derived command type, so a command
                // stored under BaseCommand is converted to the version 6 class that matches its
                // runtime type. A command subtype that is neither listed here nor reached through
                // a listed subtype would be mapped only as far as its base members.
                c.CreateMap<BaseCommand, BaseCommand_V6>()
                        .Include<Immobilization_BaseImmobilizationCommand, Immobilization_BaseImmobilizationCommand_V6>()
                        .Include<AbaCommand, AbaCommand_V6>()
                        .Include<AnalyteCommand, AnalyteCommand_V6>()
                        .Include<CaptureCommand, CaptureCommand_V6>()
                        .Include<CarryOverCommand, CarryOverCommand_V6>()
                        .Include<EnhancementCommand, EnhancementCommand_V6>()
                        .Include<RegenerationCommand, RegenerationCommand_V6>()
                        .Include<SingleCycleKineticsCommand, SingleCycleKineticsCommand_V6>()
                        .Include<SolventCorrectionClassicCommand, SolventCorrectionClassicCommand_V6>()
                        .Include<WaitCommand, WaitCommand_V6>()
                        .Include<WashCommand, WashCommand_V6>()
                        .Include<DualCommand, DualCommand_V6>()
                        .Include<DualPartACommand, DualPartACommand_V6>();

                // A second level of dispatch for immobilization commands. An inject or wash
                // immobilization command held under the immobilization base type keeps its
                // concrete type in version 6.
                c.CreateMap<Immobilization_BaseImmobilizationCommand, Immobilization_BaseImmobilizationCommand_V6>()
                    .Include<Immobilization_InjectImmobilizationCommand, Immobilization_InjectImmobilizationCommand_V6>()
                    .Include<Immobilization_WashImmobilizationCommand, Immobilization_WashImmobilizationCommand_V6>();
                c.CreateMap<Immobilization_InjectImmobilizationCommand, Immobilization_InjectImmobilizationCommand_V6>();
                c.CreateMap<Immobilization_WashImmobilizationCommand, Immobilization_WashImmobilizationCommand_V6>();

                // Each concrete command type needs its own map so the Include entries above can
                // find it at mapping time.
                c.CreateMap<AbaCommand, AbaCommand_V6>();

                // General commands are reached through the analyte command map. A GeneralCommand
                // held in an AnalyteCommand-typed member converts to GeneralCommand_V6.
                c.CreateMap<AnalyteCommand, AnalyteCommand_V6>()
                    .Include<GeneralCommand, GeneralCommand_V6>();

                c.CreateMap<CaptureCommand, CaptureCommand_V6>();

                c.CreateMap<CarryOverCommand, CarryOverCommand_V6>();
                // Custom variables have no base map. Members declared with this type are converted
                // through this map directly.
                c.CreateMap<CustomVariable, CustomVariable_V6>();

                c.CreateMap<EnhancementCommand, EnhancementCommand_V6>();

                c.CreateMap<GeneralCommand, GeneralCommand_V6>();

                c.CreateMap<RegenerationCommand, RegenerationCommand_V6>();

                c.CreateMap<SingleCycleKineticsCommand, SingleCycleKineticsCommand_V6>();

                c.CreateMap<SolventCorrectionClassicCommand, SolventCorrectionClassicCommand_V6>();

                c.CreateMap<WaitCommand, WaitCommand_V6>();

                c.CreateMap<WashCommand, WashCommand_V6>();

                c.CreateMap<DualCommand, DualCommand_V6>();

                c.CreateMap<DualPartACommand, DualPartACommand_V6>();

                // Repeats the earlier PositioningGroup map and adds no options. With additive
                // creation it merges into the existing map and changes nothing.
                c.CreateMap<PositioningGroup, PositioningGroup_V6>();

                // The cycle run collection, its cycle instances and their data rows form a chain.
                // Each level is converted through its own map below.
                c.CreateMap<AssayStepCycleRunCollection, AssayStepCycleRunCollection_V6>();

                c.CreateMap<CycleInstance, CycleInstance_V6>();

                c.CreateMap<CycleDataRow, CycleDataRow_V6>();

                c.CreateMap<CommandCycleData, CommandCycleData_V6>();

                // The interface-to-interface map serves as the base map for the concrete position
                // rows. Members set up on it are inherited by the three maps that name it through
                // IncludeBase.
                c.CreateMap<ICommandPositionRow, ICommandPositionRow_V6>();
                // IsImportedPosition is forced to false for every converted row, so no row from
                // version 5 is marked as imported. IncludeBase links this map to the interface
                // map, so rows declared as ICommandPositionRow are mapped by their concrete type.
                c.CreateMap<CommandPositionRow, CommandPositionRow_V6>()
                    .ForMember(target => target.IsImportedPosition, opt => opt.MapFrom(src => false))
                    .IncludeBase<ICommandPositionRow, ICommandPositionRow_V6>();
                // Same rule as the plain position row: the imported flag is always false, and the
                // interface base map supplies the shared members.
                c.CreateMap<CommandPositionRowMapped, CommandPositionRowMapped_V6>()
                    .ForMember(target => target.IsImportedPosition, opt => opt.MapFrom(src => false))
                    .IncludeBase<ICommandPositionRow, ICommandPositionRow_V6>();
                // The single cycle kinetics row follows the same two rules. Leaving out the
                // MapFrom here would make validation fail if the version 6 flag has no source
                // counterpart.
                c.CreateMap<CommandPositionRowMappedSingleCycleKinetics, CommandPositionRowMappedSingleCycleKinetics_V6>()
                    .ForMember(target => target.IsImportedPosition, opt => opt.MapFrom(src => false))
                    .IncludeBase<ICommandPositionRow, ICommandPositionRow_V6>();

                // This base map lets channel cycle data held under the interface type convert to
                // the concrete version 6 type of its runtime object.
                c.CreateMap<ICommandChannelCycleData, ICommandChannelCycleData_V6>();
                // The three concrete channel cycle data maps copy their members directly and take
                // the shared interface configuration through IncludeBase.
                c.CreateMap<CommandChannelCycleData, CommandChannelCycleData_V6>()
                    .IncludeBase<ICommandChannelCycleData, ICommandChannelCycleData_V6>();
                c.CreateMap<CommandChannelCycleDataMappedSingleCycleKinetics, CommandChannelCycleDataMappedSingleCycleKinetics_V6>()
                    .IncludeBase<ICommandChannelCycleData, ICommandChannelCycleData_V6>();
                c.CreateMap<CommandChannelCycleDataMapped, CommandChannelCycleDataMapped_V6>()
                    .IncludeBase<ICommandChannelCycleData, ICommandChannelCycleData_V6>();
            });

            // Validation throws if any destination member of a registered map has no source and no
            // explicit rule. Running it here stops the constructor before a broken converter can
            // be used.
            config.AssertConfigurationIsValid();
            // The mapper is created only after validation succeeds and is stored once. All later
            // conversions go through this instance.
            _mapper = config.CreateMapper();
        }

        /// <summary>
        /// converts the source version to the new version.
        /// </summary>
        /// <param name="sourceVersionEvaluationEntityRoot">source version entity.</param>
        /// <returns>entity witch is mapped for use in the new version.</returns>
        public MethodBuilderEntityRoot_V6 Convert(MethodBuilderEntityRoot sourceVersionEvaluationEntityRoot)
        {
            // The public entry point only delegates. The whole conversion happens in the single
            // mapper call inside the private method.
            return this.MapLibraryRootVer5ToVer6(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// creates a version 5 version 6 library root and performs the corresponding mappings for methods and assay definitions.
        /// </summary>
        /// <param name="sourceRoot">the parsed source root object in version 5.</param>
        /// <returns>the converted root object in version 6.</returns>
        private MethodBuilderEntityRoot_V6 MapLibraryRootVer5ToVer6(MethodBuilderEntityRoot sourceRoot)
        {
            // The mapper picks the root map from the source object and then walks every nested
            // member through the registered maps, building a new version 6 graph. A null source
            // root yields a null result, because null destination values are allowed.
            return _mapper.Map<MethodBuilderEntityRoot_V6>(sourceRoot);
        }
    }
}
