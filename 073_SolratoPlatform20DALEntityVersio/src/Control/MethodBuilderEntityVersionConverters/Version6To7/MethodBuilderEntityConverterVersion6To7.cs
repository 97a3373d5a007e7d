/*
 * Converts a version 6 method-builder entity tree into the matching version 7 tree using an
 * AutoMapper configuration built once per converter instance. The constructor registers a type map
 * for each version 6/version 7 class pair, validates the whole configuration and keeps the
 * resulting mapper. Convert then hands the root to that mapper, which walks the object graph and
 * copies same-named members. Base-class maps use Include or IncludeBase so each object is built as
 * its concrete version 7 type. The only value-level differences are the members new in version 7,
 * which get fixed values or are ignored.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.Xsl;
using Solrato.Platform20.DAL.Entity.Version.Old;

using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7;
using AutoMapper;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version6To7
{
    using Control = Solrato.Platform20.DAL.Entity.Version.Old.Control;

    /// <summary>
    /// Has no state besides the mapper, so one instance can convert any number of roots once
    /// constructed.
    /// </summary>
    public class MethodBuilderEntityConverterVersion6To7
    {
        /// <summary>
        /// Built and validated in the constructor and only read afterwards by the mapping call.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Building and validating the configuration happens here, so a broken map throws from the
        /// constructor rather than from the first Convert call.
        /// </summary>
        public MethodBuilderEntityConverterVersion6To7()
        {
            // Every class reachable from the root, including collection element types, needs its
            // own map here; otherwise AutoMapper cannot build that version 7 type and validation
            // fails.
            MapperConfiguration mapperConfiguration = new MapperConfiguration(c =>
            {
                // With this on, a null source collection stays null in the version 7 object
                // instead of becoming an empty collection, so null and empty lists from version 6
                // stay distinguishable.
                c.AllowNullCollections = true;
                // Null source members and a null source object map to null rather than to new
                // default instances; for example, a null root passed to Convert yields null.
                c.AllowNullDestinationValues = true;
                // Lets a type pair be registered more than once and merges the registrations.
                // PositioningGroup is registered a second time further down, and this setting is
                // what lets that pass.
                c.Advanced.AllowAdditiveTypeMapCreation = true;

                // MethodBuilderEntityRoot
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntityRoot, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntityRoot>();

                // MethodBuilderEntity definition
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Method, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Method>()
                    .Include<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization.ImmobilizationMethod, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();

                // Include on the Method map only picks this derived map when the runtime type is
                // ImmobilizationMethod; the derived pair still needs its own CreateMap, which is
                // this line.
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization.ImmobilizationMethod, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.ControlTypeSolution, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.ControlTypeSolution>();

                // The column definitions held by the run-list settings are mapped element by
                // element through the ColumnDefinition map that follows.
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CycleRunList.CycleRunListSettings, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.CycleRunList.CycleRunListSettings>();
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CycleRunList.ColumnDefinition, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.CycleRunList.ColumnDefinition>();

                // -- Positioning entity
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.PositioningEntity.PositioningSettings, Control.MethodBuilderEntityVersion.Version7.PositioningEntity.PositioningSettings>();
                // Plate definitions and groups get their own maps so nested positioning objects
                // are rebuilt as version 7 types instead of failing validation.
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.PositioningEntity.PlateDefinition, Control.MethodBuilderEntityVersion.Version7.PositioningEntity.PlateDefinition>();
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.PositioningEntity.PositioningGroup, Control.MethodBuilderEntityVersion.Version7.PositioningEntity.PositioningGroup>();

                // IsChannelUsed has no version 6 source member, so it is set to false explicitly.
                // Without a MapFrom or Ignore, AssertConfigurationIsValid would reject the
                // unmapped destination member. The Include passes this rule on to the
                // EmptyPositioningVial map, so an empty vial also comes out with IsChannelUsed
                // false.
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.PositioningEntity.PositioningVial, Control.MethodBuilderEntityVersion.Version7.PositioningEntity.PositioningVial>()
                    .ForMember(target => target.IsChannelUsed, opt => opt.MapFrom(src => false)) // this is new in Converted Method
                    .Include<Control.MethodBuilderEntityVersion.Version6.PositioningEntity.EmptyPositioningVial, Control.MethodBuilderEntityVersion.Version7.PositioningEntity.EmptyPositioningVial>();

                // Target map for the EmptyPositioningVial include above; it inherits the
                // IsChannelUsed rule from the PositioningVial map.
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.PositioningEntity.EmptyPositioningVial, Control.MethodBuilderEntityVersion.Version7.PositioningEntity.EmptyPositioningVial>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.PositioningEntity.PositioningVialVariable, Control.MethodBuilderEntityVersion.Version7.PositioningEntity.PositioningVialVariable>();

                // Each position kind is a separate type pair, so each needs its own map to be
                // copied when it shows up inside positioning objects.
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.PositioningEntity.Positions.HotelPosition, Control.MethodBuilderEntityVersion.Version7.PositioningEntity.Positions.HotelPosition>();
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.PositioningEntity.Positions.InjectPosition, Control.MethodBuilderEntityVersion.Version7.PositioningEntity.Positions.InjectPosition>();
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.PositioningEntity.Positions.VialPosition, Control.MethodBuilderEntityVersion.Version7.PositioningEntity.Positions.VialPosition>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.ChannelSelection, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.ChannelSelection>();
                // When an AssayStep member holds an AssayStepImmobilization, the Include makes the
                // mapper produce the version 7 immobilization step rather than a plain AssayStep.
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.AssayStep, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.AssayStep>()
                    .Include<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization.AssayStepImmobilization, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization.AssayStepImmobilization, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.AssayStepCollection, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.AssayStepCollection>();

                // Same pattern as AssayStep: an ImmobilizationCycleTemplate source yields an
                // ImmobilizationCycleTemplate target through the derived map below.
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CycleTemplate, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.CycleTemplate>()
                    .Include<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();

                // Both members configured here are new in version 7. UsePredipMixSolutionPosition
                // is always set to false, and PredipMixSolutionGroup is skipped, so it keeps
                // whatever the version 7 object holds after construction. Both rules are inherited
                // by each directly included command map. Example: a version 6 WashCommand in a
                // step's command list matches the WashCommand include, becomes a version 7
                // WashCommand with its same-named members copied, UsePredipMixSolutionPosition
                // false, and PredipMixSolutionGroup untouched. Adding a new command type requires
                // both an Include here and its own CreateMap below.
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.BaseCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.BaseCommand>()
                    .ForMember(target => target.UsePredipMixSolutionPosition, opt => opt.MapFrom(src => false)) // this is new in Converted Method
                    .ForMember(target => target.PredipMixSolutionGroup, opt => opt.Ignore()) // this is new in Converted Method
                    .Include<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                    .Include<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.AbaCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.AbaCommand>()
                    .Include<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.AnalyteCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.AnalyteCommand>()
                    .Include<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.CaptureCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.CaptureCommand>()
                    .Include<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.CarryOverCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.CarryOverCommand>()
                    .Include<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.EnhancementCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.EnhancementCommand>()
                    .Include<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.RegenerationCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.RegenerationCommand>()
                    .Include<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>()
                    .Include<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>()
                    .Include<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.WaitCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.WaitCommand>()
                    .Include<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.WashCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.WashCommand>()
                    .Include<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.DualCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.DualCommand>()
                    .Include<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.DualPartACommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.DualPartACommand>();

                // Second level of the command hierarchy: a BaseImmobilizationCommand is further
                // narrowed here to the inject or wash immobilization type by its runtime type.
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                    .Include<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
                    .Include<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();

                // Concrete map for the inject immobilization include above; without it, that
                // include has no target map.
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.AbaCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.AbaCommand>();

                // AnalyteCommand is both a derived type of BaseCommand and a base for
                // GeneralCommand, so a GeneralCommand source is narrowed through two Include
                // levels.
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.AnalyteCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.AnalyteCommand>()
                    .Include<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.GeneralCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.GeneralCommand>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.CaptureCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.CaptureCommand>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.CarryOverCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.CarryOverCommand>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.CustomVariable, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.CustomVariable>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.EnhancementCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.EnhancementCommand>();

                // Concrete map that the AnalyteCommand include points to.
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.GeneralCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.GeneralCommand>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.RegenerationCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.RegenerationCommand>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.WaitCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.WaitCommand>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.WashCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.WashCommand>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.DualCommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.DualCommand>();
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands.DualPartACommand, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands.DualPartACommand>();

                // Repeats the PositioningGroup pair registered with the other positioning maps;
                // with additive creation enabled, the two registrations are merged instead of
                // rejected.
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.PositioningEntity.PositioningGroup, Control.MethodBuilderEntityVersion.Version7.PositioningEntity.PositioningGroup>();

                // Cycle-run collections, instances and data rows form the nested run data below
                // the assay steps, and each level needs a map to be rebuilt.
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.AssayStepCycleRunCollection, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.AssayStepCycleRunCollection>();
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CycleInstance, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.CycleInstance>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CycleDataRow, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.CycleDataRow>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CommandCycleData, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.CommandCycleData>();

                // The interface-to-interface map is the base for the three position-row classes
                // that follow; members declared with the interface type are routed to the concrete
                // map by the object's runtime type.
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.ICommandPositionRow, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.ICommandPositionRow>();
                // IncludeBase ties this class back to the interface map from the derived side,
                // which has the same effect as an Include listed on the interface map.
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CommandPositionRow, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.CommandPositionRow>()
                    .IncludeBase<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.ICommandPositionRow, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.ICommandPositionRow>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CommandPositionRowMapped, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.CommandPositionRowMapped>()
                    .IncludeBase<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.ICommandPositionRow, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.ICommandPositionRow>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics>()
                    .IncludeBase<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.ICommandPositionRow, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.ICommandPositionRow>();

                // Same interface-base pattern as the position rows, applied to channel cycle data
                // and its three concrete classes.
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.ICommandChannelCycleData, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.ICommandChannelCycleData>();
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CommandChannelCycleData, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.CommandChannelCycleData>()
                    .IncludeBase<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.ICommandChannelCycleData, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.ICommandChannelCycleData>();

                // Registered through IncludeBase like the other channel-data classes, so a
                // single-cycle-kinetics row under an interface-typed member keeps its concrete
                // type.
                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics>()
                    .IncludeBase<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.ICommandChannelCycleData, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.ICommandChannelCycleData>();

                c.CreateMap<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CommandChannelCycleDataMapped, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.CommandChannelCycleDataMapped>()
                    .IncludeBase<Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.ICommandChannelCycleData, Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.ICommandChannelCycleData>();
            });

            // Validate and create the mapper so validation will not run for each request
            mapperConfiguration.AssertConfigurationIsValid();
            // The mapper is created only after validation succeeds; if validation throws, the
            // constructor fails and no converter instance exists.
            _mapper = mapperConfiguration.CreateMapper();
        }

        /// <summary>
        /// Public entry point; it only forwards to the private mapping method, and the whole graph
        /// conversion comes from the mapper configured in the constructor.
        /// </summary>
        public Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntityRoot Convert(Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return MapLibraryRootVer6ToVer7(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Produces a new version 7 graph, leaving the version 6 source unchanged.
        /// </summary>
        private Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntityRoot MapLibraryRootVer6ToVer7(Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntityRoot sourceRoot)
        {
            // Mapping starts from the root map and follows members recursively, choosing derived
            // maps through the Include and IncludeBase links at each object.
            return _mapper.Map<Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntityRoot>(sourceRoot);
        }
    }
}
