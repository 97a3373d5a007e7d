/*
 * Upgrades a Version20 method-builder entity tree to the Version21 shape by copying it member by
 * member through a single AutoMapper mapper. Create registers a map for each Version20 type it
 * converts and links base maps to derived ones, so polymorphic members keep their runtime type. It
 * then checks the whole configuration before building the mapper. Convert hands the Version20 root
 * to that shared static mapper. While each Method is mapped, an after-map hook fills
 * PlateLayoutVariableSettings, which the member copy skips, from the custom variables found in the
 * already converted assay steps.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands;
using AutoMapper;
using ConcentrationUnit = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.ConcentrationUnit;
using PositioningGroupType = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.PositioningGroupType;
using PositioningDirection = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.PositioningDirection;
using VialAffinity = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.VialAffinity;
using PositioningGroup = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.PositioningGroup;
using FullPlateStrategy = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.FullPlateStrategy;
using PositioningVialRowDirection = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.PositioningVialRowDirection;
using PositioningMode = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.PositioningMode;
using PlateDefinition = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.PlateDefinition;
using PositioningSettings = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.PositioningSettings;
using PositionRowType = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.PositionRowType;
using PositioningVial = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.PositioningVial;
using EmptyPositioningVial = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.EmptyPositioningVial;
using PositioningVialVariable = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.PositioningVialVariable;
using Bottle = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.Positions.Bottle;
using HotelPosition = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.Positions.HotelPosition;
using InjectPosition = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.Positions.InjectPosition;
using VialPosition = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.Positions.VialPosition;
using AssayStepType = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.AssayStepType;
using RecurrenceType = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.RecurrenceType;
using AssayStepTemperatures = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.AssayStepTemperatures;
using AssayStepCycleRunCollection = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.AssayStepCycleRunCollection;
using AssayStepCollection = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.AssayStepCollection;

using InjectionType = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.InjectionType;
using CommandType = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.CommandType;
using InjectionPart = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.InjectionPart;
using BaseCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.BaseCommand;
using AbaCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands.AbaCommand;
using AnalyteCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands.AnalyteCommand;
using BaseImmobilizationCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand;
using CaptureCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands.CaptureCommand;
using CarryOverCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands.CarryOverCommand;
using DualCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands.DualCommand;
using DualPartCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands.DualPartCommand;
using EjectTrayCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands.EjectTrayCommand;
using EnhancementCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands.EnhancementCommand;
using GeneralCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands.GeneralCommand;
using InjectImmobilizationCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand;
using LigandAimForImmobilizationCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand;
using LigandTestInjectCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization.LigandTestInjectCommand;
using PolyCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands.PolyCommand;
using PolyPartCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands.PolyPartCommand;
using RegenerationCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands.RegenerationCommand;
using SingleCycleKineticsCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands.SingleCycleKineticsCommand;
using SolventCorrectionClassicCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand;
using WaitCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands.WaitCommand;
using WashCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands.WashCommand;
using WashImmobilizationCommand = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization.WashImmobilizationCommand;
using ChannelSelection = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.ChannelSelection;
using MethodRunInjectionControlType = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.MethodRunInjectionControlType;
using CommandChannelCycleDataMapped = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.CommandChannelCycleDataMapped;
using CommandChannelCycleDataMappedSingleCycleKinetics = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics;
using ICommandChannelCycleData = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.ICommandChannelCycleData;
using CommandChannelCycleData = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.CommandChannelCycleData;
using CommandCycleData = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.CommandCycleData;
using ICommandPositionRow = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.ICommandPositionRow;
using CommandPositionRow = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.CommandPositionRow;
using CommandPositionRowMapped = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.CommandPositionRowMapped;
using CommandPositionRowMappedSingleCycleKinetics = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics;
using ConcentrationUnitSetting = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.ConcentrationUnitSetting;
using ControlTypeSolution = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.ControlTypeSolution;
using CycleDataRow = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.CycleDataRow;
using CycleInstance = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.CycleInstance;
using CycleTemplate = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.CycleTemplate;
using FlowPathValue = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.FlowPathValue;
using TotalVolumeGridSortOrder = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.TotalVolumeGridSortOrder;
using Method = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Method;
using ImmobilizationStepType = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization.ImmobilizationStepType;
using AssayStepImmobilization = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization.AssayStepImmobilization;
using ImmobilizationCycleTemplate = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate;
using ImmobilizationMethod = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization.ImmobilizationMethod;
using CycleRunListSettings = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.CycleRunList.CycleRunListSettings;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version20To21
{
    /// <summary>
    /// Implements IConverter for one version step: a Version20 root goes in and a Version21 root
    /// comes out. The class keeps no instance state, and all the work is done by the static mapper,
    /// so any number of instances behave the same.
    /// </summary>
    public sealed class MethodBuilderEntityConverterVersion20To21 : IConverter<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntityRoot, Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntityRoot>
    {        
        /// <summary>
        /// Set once by the type initializer through Create. If AssertConfigurationIsValid throws
        /// there, the first use of this class fails with a TypeInitializationException that wraps
        /// the AutoMapper error. A broken map therefore shows up the first time the converter is
        /// touched, not partway through converting a document.
        /// </summary>
        private static readonly IMapper _mapper = Create();
        /// <summary>
        /// Builds a new, independent mapper on every call; the field above keeps one of them. Each
        /// map is declared with the source type first and the destination second. Most Version21
        /// types are reached through the aliases at the top of the file, and the rest through the
        /// namespace imports.
        /// </summary>
        public static IMapper Create()
        {
            // Maps inside this lambda may appear in any order. AutoMapper resolves Include and
            // IncludeBase links once the whole configuration is collected, so a base map may name
            // derived pairs whose own CreateMap comes further down.
            var config = new MapperConfiguration(c =>
            {
                // A null list in Version20 stays null in Version21 instead of being replaced by an
                // empty list, so absence and emptiness stay distinguishable after conversion.
                c.AllowNullCollections = true;
                // A null source member gives a null destination member, not a newly constructed
                // default object.
                c.AllowNullDestinationValues = true;
                // Root map. The root's members are converted by whichever maps below match their
                // types, so this single entry drives the entire tree walk that Convert starts.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntityRoot, Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntityRoot>();

                // Positioning types. Each pair lets a nested member of that type resolve to the
                // Version21 type named by the matching alias. A nested complex type with no pair
                // registered here would make the validity check at the end of Create fail.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.ConcentrationUnit, ConcentrationUnit>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.PositioningGroupType, PositioningGroupType>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.PositioningDirection, PositioningDirection>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.VialAffinity, VialAffinity>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.PositioningGroup, PositioningGroup>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.FullPlateStrategy, FullPlateStrategy>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.PositioningVialRowDirection, PositioningVialRowDirection>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.PositioningMode, PositioningMode>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.PlateDefinition, PlateDefinition>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.PositioningSettings, PositioningSettings>();
                // Open generic map. It covers PositioningValue<T> for any T, and AutoMapper closes
                // it over the concrete argument when a member of that type is met. One line
                // therefore serves every PositioningValue variant instead of one map per argument
                // type.
                c.CreateMap(typeof(Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.PositioningValue<>), typeof(Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.PositioningValue<>));
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.PositionRowType, PositionRowType>();
                // Include makes this map check the runtime type of the source. An
                // EmptyPositioningVial held in a PositioningVial member or list becomes a
                // Version21 EmptyPositioningVial instead of being reduced to the base type. The
                // following line supplies the concrete map that the Include dispatches to.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.PositioningVial, PositioningVial>().Include<Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.EmptyPositioningVial, EmptyPositioningVial>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.EmptyPositioningVial, EmptyPositioningVial>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.PositioningVialVariable, PositioningVialVariable>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.Positions.Bottle, Bottle>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.Positions.HotelPosition, HotelPosition>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.Positions.InjectPosition, InjectPosition>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.Positions.VialPosition, VialPosition>();

                // Step and recurrence kinds from the method-builder namespace. They are needed
                // wherever assay steps carry these members.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.AssayStepType, AssayStepType>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.RecurrenceType, RecurrenceType>();

                // AssayStep has no alias; it resolves to the Version21 type through the
                // MethodBuilderEntity namespace import. The two Include calls keep immobilization
                // steps and temperature steps as their own Version21 types when they sit in
                // members or lists typed as AssayStep.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.AssayStep, AssayStep>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.AssayStepImmobilization,
                        Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization.AssayStepImmobilization>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.AssayStepTemperatures, AssayStepTemperatures>();

                // Collection wrapper types. InitiatePlateLayoutVariableSettings later reads the
                // converted CycleRunCollection of each step, so these maps must run before that
                // hook.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.AssayStepCycleRunCollection, AssayStepCycleRunCollection>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.AssayStepCollection, AssayStepCollection>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.AssayStepTemperatures, AssayStepTemperatures>();

                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.InjectionType, InjectionType>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.CommandType, CommandType>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.InjectionPart, InjectionPart>();

                // Dispatch table for commands. Any member or list element typed BaseCommand is
                // mapped by the entry that matches the source's runtime type. Example: a
                // WaitCommand inside a BaseCommand list comes out as a Version21 WaitCommand with
                // its own members copied, not as a bare base object. The immobilization commands
                // appear both here and under BaseImmobilizationCommand, so they dispatch correctly
                // whichever base type the holding member declares.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.BaseCommand, BaseCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.AbaCommand, AbaCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.AnalyteCommand, AnalyteCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.CaptureCommand, CaptureCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.CarryOverCommand, CarryOverCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.DualCommand, DualCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.DualPartCommand, DualPartCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.EjectTrayCommand, EjectTrayCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.EnhancementCommand, EnhancementCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.GeneralCommand, GeneralCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, InjectImmobilizationCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand, LigandAimForImmobilizationCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.LigandTestInjectCommand, LigandTestInjectCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.PolyCommand, PolyCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.PolyPartCommand, PolyPartCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.RegenerationCommand, RegenerationCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, SingleCycleKineticsCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, SolventCorrectionClassicCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.WaitCommand, WaitCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.WashCommand, WashCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, WashImmobilizationCommand>();

                // Channel selection and injection-control types used by the command and cycle data
                // below.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.ChannelSelection, ChannelSelection>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.MethodRunInjectionControlType, MethodRunInjectionControlType>();
                // SolutionPrefix is not copied. It keeps whatever the Version21 type gives it on
                // construction, and the ignore also exempts it from the validity check.
                // IncludeBase pulls in the configuration of the interface map declared a few lines
                // down.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.CommandChannelCycleDataMapped, CommandChannelCycleDataMapped>()
                    .ForMember(target => target.SolutionPrefix, option => { option.Ignore(); })
                    .IncludeBase<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.ICommandChannelCycleData, ICommandChannelCycleData>();
                    
                // Single-cycle-kinetics variant of the mapped channel data. It inherits the same
                // interface configuration but ignores no members.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics, CommandChannelCycleDataMappedSingleCycleKinetics>()
                    .IncludeBase<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.ICommandChannelCycleData, ICommandChannelCycleData>();

                // Base map for ICommandChannelCycleData. The three concrete channel-data maps
                // refer back to it through IncludeBase to share its configuration.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.ICommandChannelCycleData, ICommandChannelCycleData>();
                // Plain channel cycle data, which inherits the interface configuration like the
                // two mapped variants above.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.CommandChannelCycleData, CommandChannelCycleData>()
                    .IncludeBase<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.ICommandChannelCycleData, ICommandChannelCycleData>();

                // Per-command cycle data. The plate-layout hook walks a list of these and reads
                // each entry's Command to collect custom variables.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.CommandCycleData, CommandCycleData>();

                // Base map for ICommandPositionRow. The three position-row maps that follow refer
                // back to it through IncludeBase.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.ICommandPositionRow, ICommandPositionRow>();

                // IncubationTime and DepositionVolume are not copied from Version20. They keep the
                // values the Version21 CommandPositionRow sets on construction, and ignoring them
                // keeps the validity check from rejecting them as unmapped.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.CommandPositionRow, CommandPositionRow>()
                    .ForMember(target => target.IncubationTime, option => { option.Ignore(); })
                    .ForMember(target => target.DepositionVolume, option => { option.Ignore(); })
                    .IncludeBase<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.ICommandPositionRow, ICommandPositionRow>();
                    
                // Same two ignores as the plain row, for the mapped position row variant.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.CommandPositionRowMapped, CommandPositionRowMapped>()
                    .ForMember(target => target.IncubationTime, option => { option.Ignore(); })
                    .ForMember(target => target.DepositionVolume, option => { option.Ignore(); })
                    .IncludeBase<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.ICommandPositionRow, ICommandPositionRow>();
                        
                // The single-cycle-kinetics position row ignores nothing, unlike the two row maps
                // above, so every one of its destination members must match a source member to
                // pass validation.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics, CommandPositionRowMappedSingleCycleKinetics>()
                    .IncludeBase<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.ICommandPositionRow, ICommandPositionRow>();

                // Supporting method-builder types: concentration unit settings, control solutions,
                // cycle data rows and cycle instances.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.ConcentrationUnitSetting, ConcentrationUnitSetting>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.ControlTypeSolution, ControlTypeSolution>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.CycleDataRow, CycleDataRow>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.CycleInstance, CycleInstance>();
                // A CycleTemplate member holding an ImmobilizationCycleTemplate is mapped as that
                // derived type through this Include.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.CycleTemplate, CycleTemplate>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate, Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();
                // Flow path values and the sort order for the total-volume grid.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.FlowPathValue, FlowPathValue>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.TotalVolumeGridSortOrder, TotalVolumeGridSortOrder>();

                // PlateLayoutVariableSettings is left out of the member copy and set by
                // InitiatePlateLayoutVariableSettings instead. AutoMapper runs AfterMap actions
                // after all members are mapped, so the hook sees the converted AssaySteps no
                // matter where AfterMap stands in this chain. The Include sends
                // ImmobilizationMethod sources to their own map.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Method, Method>()
                    .AfterMap(InitiatePlateLayoutVariableSettings)
                    .ForMember(target => target.PlateLayoutVariableSettings, option => { option.Ignore(); })
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.ImmobilizationMethod, Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();

                // Immobilization section: step type, step, cycle template, method and the four
                // immobilization commands.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.ImmobilizationStepType, ImmobilizationStepType>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.AssayStepImmobilization, AssayStepImmobilization>();
                // Second dispatch point, for members declared as BaseImmobilizationCommand. Both
                // this map and the BaseCommand map include the same four immobilization commands.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, BaseImmobilizationCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, InjectImmobilizationCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand, LigandAimForImmobilizationCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.LigandTestInjectCommand, LigandTestInjectCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, WashImmobilizationCommand>();

                // Concrete target of the CycleTemplate Include above.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate, ImmobilizationCycleTemplate>();
                // Concrete target of the Method Include above.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.ImmobilizationMethod, ImmobilizationMethod>();
                // Concrete immobilization command maps that both dispatch tables point to.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, InjectImmobilizationCommand>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand, LigandAimForImmobilizationCommand>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.LigandTestInjectCommand, LigandTestInjectCommand>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, WashImmobilizationCommand>();

                // Cycle run list settings and their column definitions. ColumnDefinition has no
                // alias, so both sides are written with full namespaces.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.CycleRunList.CycleRunListSettings, CycleRunListSettings>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.CycleRunList.ColumnDefinition, Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.CycleRunList.ColumnDefinition>();

                // Concrete command maps that the BaseCommand Include list dispatches to.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.AbaCommand, AbaCommand>();

                // An AnalyteCommand-typed member holding a GeneralCommand is mapped with the
                // GeneralCommand map below, so the derived members survive.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.AnalyteCommand, AnalyteCommand>()
                    .Include<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.GeneralCommand, GeneralCommand>();

                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.CaptureCommand, CaptureCommand>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.CarryOverCommand, CarryOverCommand>();

                // VariableValueType and CustomVariable have no alias; they resolve to Version21
                // through the Commands namespace import. The CustomVariable map supplies the
                // converted variables whose Name the plate-layout hook reads.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.VariableValueType, VariableValueType>();

                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.CustomVariable, CustomVariable>();

                // Remaining concrete command maps, one per Version20 command type. Each one is
                // named by an Include in the BaseCommand dispatch list.
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.DualCommand, DualCommand>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.DualPartCommand, DualPartCommand>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.EnhancementCommand, EnhancementCommand>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.GeneralCommand, GeneralCommand>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.PolyCommand, PolyCommand>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.PolyPartCommand, PolyPartCommand>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.RegenerationCommand, RegenerationCommand>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.EjectTrayCommand, EjectTrayCommand>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, SingleCycleKineticsCommand>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, SolventCorrectionClassicCommand>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.WaitCommand, WaitCommand>();
                c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands.WashCommand, WashCommand>();

            });
            // Throws if any destination member is neither matched by name nor ignored, or if a
            // type pair is missing. Because Create runs from the static field, a failure here
            // stops the converter before any document is touched.
            config.AssertConfigurationIsValid();
            // The returned mapper holds the compiled configuration and is what Convert uses for
            // every conversion.
            return config.CreateMapper();
        }

        /// <summary>
        /// Runs as the AfterMap of the Method map and reads only newMethod, which is already
        /// converted; oldMethod is not read. It gathers one setting per distinct custom variable
        /// name, taking them in first-seen order across the steps. Only the first cycle instance of
        /// each step is consulted. AssaySteps, each step's CycleRunCollection, the instance's
        /// CycleDataRow, each entry's Command and its CustomVariables are read without null checks,
        /// so they must be set on every path the loop reaches.
        /// </summary>
        private static void InitiatePlateLayoutVariableSettings(Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Method oldMethod,
            Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Method newMethod)
        {
            // Every built-in flag starts as true, and every collected variable gets UseVariable
            // true. A converted method therefore starts with all plate-layout variables switched
            // on.
            var plateLayoutVariableSettings = new Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.PlateLayoutVariableSettings
            {
                IncludeBottleVolumes = true,
                UseConcentration = true,
                UseDilution = true,
                UseVolume = true,
                UseWellIndicator = true,
                PlateLayoutCustomVariableSettings = new List<Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.PlateLayoutCustomVariableSetting>()
            };

            // Walks the Version21 steps. Those are already mapped by the time AfterMap runs, so
            // the variables read here are the converted CustomVariable objects.
            foreach (var assayStep in newMethod.AssaySteps)
            {
                // Only the first cycle instance counts. A variable that appears only in a later
                // instance of a step is not added.
                var cycleInstance = assayStep.CycleRunCollection.FirstOrDefault();
                // A step with no cycle instances, or whose first instance has a null command list,
                // adds nothing.
                if (cycleInstance != null && cycleInstance.CycleDataRow.CommandCycleDataList != null)
                {
                    // SelectMany and Where are evaluated lazily while the loop adds items, so the
                    // All check also sees names added earlier in this same pass. Example: commands
                    // with variables [A, B] and [A, C] yield A and B from the first command, then
                    // skip A and add only C. Names are compared with ordinal string inequality, so
                    // "a" and "A" count as different.
                    foreach (var customVariable in cycleInstance.CycleDataRow.CommandCycleDataList.SelectMany(command => command.Command.CustomVariables
                        .Where(customVariable => plateLayoutVariableSettings.PlateLayoutCustomVariableSettings.All(item => item.Name != customVariable.Name))))
                    {
                        // Only the name and the on flag are stored; no other part of the custom
                        // variable is carried into the setting.
                        plateLayoutVariableSettings.PlateLayoutCustomVariableSettings.Add(new Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.PlateLayoutCustomVariableSetting
                        {
                            Name = customVariable.Name,
                            UseVariable = true
                        });
                    }
                }
            }

            // Assigned last, replacing whatever the Version21 Method holds, because the member
            // copy was told to ignore this property.
            newMethod.PlateLayoutVariableSettings = plateLayoutVariableSettings;
        }

        /// <summary>
        /// Converts the whole Version20 tree in a single mapper call and returns the new root. The
        /// source objects are read, not changed.
        /// </summary>
        public Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntityRoot Convert(Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntityRoot source)
        {
            // Only the destination type is given; AutoMapper takes the source type from the
            // argument and uses the root map, which in turn reaches every nested map.
            return _mapper.Map<Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntityRoot>(source);
        }
    }
}
