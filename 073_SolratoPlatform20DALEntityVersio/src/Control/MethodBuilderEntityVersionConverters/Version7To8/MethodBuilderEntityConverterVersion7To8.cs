/*
 * Converts a version 7 method-builder entity tree into the version 8 shape with AutoMapper. The
 * constructor builds one mapping configuration covering the root, methods, positioning, assay
 * steps, cycles, cycle data and commands. It validates that configuration and keeps the resulting
 * mapper, and Convert then maps the whole tree in a single call. Most type pairs are copied member
 * by member, and Include/IncludeBase route derived source objects to their matching derived target
 * types. After-map hooks turn zero dilutions into null and pad positioning settings to twelve
 * plate definitions, and the new version 8 flags get fixed defaults.
 */
using AutoMapper;
using System;
using V07 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7;
using V07Entity = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity;
using V07Immobilization = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization;
using V07Commands = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands;
using V07CycleRunList = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.CycleRunList;
using V07Positioning = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.PositioningEntity;
using V07Positions = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.PositioningEntity.Positions;
using V08 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8;
using V08Entity = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity;
using V08Immobilization = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization;
using V08Commands = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands;
using V08CycleRunList = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.CycleRunList;
using V08Positioning = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity;
using V08Positions = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version7To8
{
    /// <summary>
    /// Holds no state besides the mapper built in the constructor, so one instance can convert any
    /// number of roots.
    /// </summary>
    public class MethodBuilderEntityConverterVersion7To8
    {

        /// <summary>
        /// Created once from the configuration below and reused by every Convert call.
        /// </summary>
        private readonly IMapper _mapper;

        public MethodBuilderEntityConverterVersion7To8()
        {
            // The order of CreateMap calls does not matter to AutoMapper; the hierarchy is taken
            // from the Include and IncludeBase declarations, not from position.
            var config = new MapperConfiguration(cfg =>
            {
                // With this on, a null source collection stays null in the target instead of
                // becoming an empty collection.
                cfg.AllowNullCollections = true;
                cfg.AllowNullDestinationValues = true;
                // PositioningGroup is registered both here and further down; this setting lets the
                // second registration add to the first rather than making configuration fail.
                cfg.Advanced.AllowAdditiveTypeMapCreation = true;
                cfg.CreateMap<V07.MethodBuilderEntityRoot, V08.MethodBuilderEntityRoot>();

                // Include makes a Method map check the runtime source type, so an
                // ImmobilizationMethod held in a Method slot becomes a version 8
                // ImmobilizationMethod and keeps the base map's settings.
                cfg.CreateMap<V07Entity.Method, V08Entity.Method>()
                .Include<V07Immobilization.ImmobilizationMethod, V08Immobilization.ImmobilizationMethod>();
                cfg.CreateMap<V07Immobilization.ImmobilizationMethod, V08Immobilization.ImmobilizationMethod>();

                cfg.CreateMap<V07Entity.ControlTypeSolution, V08Entity.ControlTypeSolution>();
                cfg.CreateMap<V07CycleRunList.CycleRunListSettings, V08CycleRunList.CycleRunListSettings>();
                cfg.CreateMap<V07CycleRunList.ColumnDefinition, V08CycleRunList.ColumnDefinition>();

                // Version 8 adds DefinedNumberOfTrays, which is always set to 0 here whatever the
                // source holds. The after-map then fills PlateDefinitions up to twelve entries.
                cfg.CreateMap<V07Positioning.PositioningSettings, V08Positioning.PositioningSettings>()
                    .ForMember(target => target.DefinedNumberOfTrays, opt => opt.MapFrom(src => 0))
                    .AfterMap(UpdatePlateDefinitions);
                cfg.CreateMap<V07Positioning.PlateDefinition, V08Positioning.PlateDefinition>();
                cfg.CreateMap<V07Positioning.PositioningGroup, V08Positioning.PositioningGroup>();
                // After mapping, a dilution of exactly 0 is replaced with null.
                // EmptyPositioningVial is listed so that empty vials keep their own derived type.
                cfg.CreateMap<V07Positioning.PositioningVial, V08Positioning.PositioningVial>()
                    .AfterMap(SetDilutionToNull)
                    .Include<V07Positioning.EmptyPositioningVial, V08Positioning.EmptyPositioningVial>();
                cfg.CreateMap<V07Positioning.EmptyPositioningVial, V08Positioning.EmptyPositioningVial>();
                cfg.CreateMap<V07Positioning.PositioningVialVariable, V08Positioning.PositioningVialVariable>();
                cfg.CreateMap<V07Positions.HotelPosition, V08Positions.HotelPosition>();
                cfg.CreateMap<V07Positions.InjectPosition, V08Positions.InjectPosition>();
                cfg.CreateMap<V07Positions.VialPosition, V08Positions.VialPosition>();

                cfg.CreateMap<V07Entity.ChannelSelection, V08Entity.ChannelSelection>();
                cfg.CreateMap<V07Entity.AssayStep, V08Entity.AssayStep>()
                    .Include<V07Immobilization.AssayStepImmobilization, V08Immobilization.AssayStepImmobilization>();
                cfg.CreateMap<V07Immobilization.AssayStepImmobilization, V08Immobilization.AssayStepImmobilization>();
                cfg.CreateMap<V07Entity.AssayStepCollection, V08Entity.AssayStepCollection>();
                cfg.CreateMap<V07Entity.CycleTemplate, V08Entity.CycleTemplate>()
                    .Include<V07Immobilization.ImmobilizationCycleTemplate, V08Immobilization.ImmobilizationCycleTemplate>();
                cfg.CreateMap<V07Immobilization.ImmobilizationCycleTemplate, V08Immobilization.ImmobilizationCycleTemplate>();

                // UseRunningBuffer and IsDilutionVariable are new in version 8 and are forced to
                // false for every command. A zero dilution is cleared to null, and the Include
                // list below sends each concrete command type to its version 8 counterpart when it
                // is mapped through a BaseCommand reference.
                cfg.CreateMap<V07Entity.BaseCommand, V08Entity.BaseCommand>()
                    .ForMember(target => target.UseRunningBuffer, opt => opt.MapFrom(src => false))
                    .AfterMap(SetDilutionToNull)
                    .ForMember(target => target.IsDilutionVariable, opt => opt.MapFrom(src => false))
                    .Include<V07Immobilization.BaseImmobilizationCommand, V08Immobilization.BaseImmobilizationCommand>()
                .Include<V07Commands.AbaCommand, V08Commands.AbaCommand>()
                .Include<V07Commands.AnalyteCommand, V08Commands.AnalyteCommand>()
                .Include<V07Commands.CaptureCommand, V08Commands.CaptureCommand>()
                .Include<V07Commands.CarryOverCommand, V08Commands.CarryOverCommand>()
                .Include<V07Commands.EnhancementCommand, V08Commands.EnhancementCommand>()
                .Include<V07Commands.RegenerationCommand, V08Commands.RegenerationCommand>()
                .Include<V07Commands.SingleCycleKineticsCommand, V08Commands.SingleCycleKineticsCommand>()
                .Include<V07Commands.SolventCorrectionClassicCommand, V08Commands.SolventCorrectionClassicCommand>()
                .Include<V07Commands.WaitCommand, V08Commands.WaitCommand>()
                .Include<V07Commands.WashCommand, V08Commands.WashCommand>()
                .Include<V07Commands.DualCommand, V08Commands.DualCommand>()
                .Include<V07Commands.DualPartACommand, V08Commands.DualPartACommand>();

                // Second level of the command hierarchy: an immobilization command reached through
                // BaseCommand is passed on here to its inject or wash subtype.
                cfg.CreateMap<V07Immobilization.BaseImmobilizationCommand, V08Immobilization.BaseImmobilizationCommand>()
                    .Include<V07Immobilization.InjectImmobilizationCommand, V08Immobilization.InjectImmobilizationCommand>()
                    .Include<V07Immobilization.WashImmobilizationCommand, V08Immobilization.WashImmobilizationCommand>();
                cfg.CreateMap<V07Immobilization.InjectImmobilizationCommand, V08Immobilization.InjectImmobilizationCommand>();
                cfg.CreateMap<V07Immobilization.WashImmobilizationCommand, V08Immobilization.WashImmobilizationCommand>();
                cfg.CreateMap<V07Commands.AbaCommand, V08Commands.AbaCommand>();
                // AnalyteCommand has its own dilution after-map in addition to the one on
                // BaseCommand, and GeneralCommand is included as its subtype.
                cfg.CreateMap<V07Commands.AnalyteCommand, V08Commands.AnalyteCommand>()
                    .AfterMap(SetDilutionToNull)
                    .Include<V07Commands.GeneralCommand, V08Commands.GeneralCommand>();
                cfg.CreateMap<V07Commands.CaptureCommand, V08Commands.CaptureCommand>();
                cfg.CreateMap<V07Commands.CarryOverCommand, V08Commands.CarryOverCommand>();
                cfg.CreateMap<V07Commands.CustomVariable, V08Commands.CustomVariable>();
                cfg.CreateMap<V07Commands.EnhancementCommand, V08Commands.EnhancementCommand>();
                cfg.CreateMap<V07Commands.GeneralCommand, V08Commands.GeneralCommand>();
                cfg.CreateMap<V07Commands.RegenerationCommand, V08Commands.RegenerationCommand>();
                cfg.CreateMap<V07Commands.SingleCycleKineticsCommand, V08Commands.SingleCycleKineticsCommand>();
                cfg.CreateMap<V07Commands.SolventCorrectionClassicCommand, V08Commands.SolventCorrectionClassicCommand>();
                cfg.CreateMap<V07Commands.WaitCommand, V08Commands.WaitCommand>();
                cfg.CreateMap<V07Commands.WashCommand, V08Commands.WashCommand>();
                cfg.CreateMap<V07Commands.DualCommand, V08Commands.DualCommand>();
                cfg.CreateMap<V07Commands.DualPartACommand, V08Commands.DualPartACommand>();

                // Repeats the PositioningGroup map from above; the additive setting merges it into
                // that earlier registration.
                cfg.CreateMap<V07Positioning.PositioningGroup, V08Positioning.PositioningGroup>();
                cfg.CreateMap<V07Entity.AssayStepCycleRunCollection, V08Entity.AssayStepCycleRunCollection>();

                cfg.CreateMap<V07Entity.CycleInstance, V08Entity.CycleInstance>();
                cfg.CreateMap<V07Entity.CycleDataRow, V08Entity.CycleDataRow>();

                cfg.CreateMap<V07Entity.CommandCycleData, V08Entity.CommandCycleData>();
                // Interface maps act as bases. Each concrete row type uses IncludeBase to pick up
                // their configuration, so rows reached through the interface map to the matching
                // concrete type.
                cfg.CreateMap<V07Entity.ICommandPositionRow, V08Entity.ICommandPositionRow>();
                cfg.CreateMap<V07Entity.CommandPositionRow, V08Entity.CommandPositionRow>()
                    .IncludeBase<V07Entity.ICommandPositionRow, V08Entity.ICommandPositionRow>();
                cfg.CreateMap<V07Entity.CommandPositionRowMapped, V08Entity.CommandPositionRowMapped>()
                    .IncludeBase<V07Entity.ICommandPositionRow, V08Entity.ICommandPositionRow>();
                cfg.CreateMap<V07Entity.CommandPositionRowMappedSingleCycleKinetics, V08Entity.CommandPositionRowMappedSingleCycleKinetics>()
                    .IncludeBase<V07Entity.ICommandPositionRow, V08Entity.ICommandPositionRow>();
                cfg.CreateMap<V07Entity.ICommandChannelCycleData, V08Entity.ICommandChannelCycleData>();
                // Per-channel cycle data also carries a dilution, and a value of 0 is cleared to
                // null the same way as on commands and vials.
                cfg.CreateMap<V07Entity.CommandChannelCycleData, V08Entity.CommandChannelCycleData>()
                    .AfterMap(SetDilutionToNull)
                    .IncludeBase<V07Entity.ICommandChannelCycleData, V08Entity.ICommandChannelCycleData>();
                cfg.CreateMap<V07Entity.CommandChannelCycleDataMappedSingleCycleKinetics, V08Entity.CommandChannelCycleDataMappedSingleCycleKinetics>()
                    .IncludeBase<V07Entity.ICommandChannelCycleData, V08Entity.ICommandChannelCycleData>();
                cfg.CreateMap<V07Entity.CommandChannelCycleDataMapped, V08Entity.CommandChannelCycleDataMapped>()
                    .IncludeBase<V07Entity.ICommandChannelCycleData, V08Entity.ICommandChannelCycleData>();
            });
            // Throws if any version 8 member has no source and no explicit rule. The new fields
            // above therefore need their ForMember defaults, and a broken configuration fails here
            // in the constructor rather than during a conversion.
            config.AssertConfigurationIsValid();
            _mapper = config.CreateMapper();
        }

        /// <summary>
        /// Appends default entries for every index from the current count up to 11 and leaves
        /// existing entries unchanged, so the list ends with at least twelve plates. For example,
        /// with 10 mapped plates the loop adds "Plate 11" and "Plate 12", and a list of 14 is left
        /// as it is.
        /// </summary>
        private void UpdatePlateDefinitions(V07Positioning.PositioningSettings source, V08Positioning.PositioningSettings target)
        {
            // The bound 12 is the minimum number of plate definitions a version 8 settings object
            // ends up with.
            for (int i = 0; i < 12; i++)
            {
                if (i >= target.PlateDefinitions.Count)
                {
                    target.PlateDefinitions.Add(new V08Positioning.PlateDefinition()
                    {
                        PlateName = "Plate " + (i + 1).ToString(),
                        PlateType = "96 Well Microplate"
                    });
                }
            }
        }
        /// <summary>
        /// There is one overload per type pair used in an AfterMap. Each reads the already mapped
        /// target value, not the source, and delegates to the static helper.
        /// </summary>
        private void SetDilutionToNull(V07Entity.CommandChannelCycleData source, V08Entity.CommandChannelCycleData target)
        {
            target.Dilution = SetDilutionToNull(target.Dilution);
        }

        /// <summary>
        /// Used by the PositioningVial map once its members have been copied.
        /// </summary>
        private void SetDilutionToNull(V07Positioning.PositioningVial source, V08Positioning.PositioningVial target)
        {
            target.Dilution = SetDilutionToNull(target.Dilution);
        }

        /// <summary>
        /// Runs for every command mapped through the BaseCommand map.
        /// </summary>
        private void SetDilutionToNull(V07Entity.BaseCommand source, V08Entity.BaseCommand target)
        {
            target.Dilution = SetDilutionToNull(target.Dilution);
        }

        /// <summary>
        /// Runs for AnalyteCommand maps; clearing a value that is already null has no effect, so it
        /// is harmless if the base after-map has run too.
        /// </summary>
        private void SetDilutionToNull(V07Commands.AnalyteCommand source, V08Commands.AnalyteCommand target)
        {
            target.Dilution = SetDilutionToNull(target.Dilution);
        }

        /// <summary>
        /// Maps exactly 0 to null and returns every other value unchanged, null included. For
        /// example, 0.0 gives null, 2.5 gives 2.5 and null gives null.
        /// </summary>
        private static double? SetDilutionToNull(double? dilution)
        {
            if (dilution != null && dilution == 0)
                return null;
            return dilution;
        }

        /// <summary>
        /// Public entry point that returns a new version 8 root built from the given version 7
        /// root.
        /// </summary>
        public V08.MethodBuilderEntityRoot Convert(V07.MethodBuilderEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return MapLibraryRootVer7ToVer8(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// The destination type comes from the generic argument, and the source object's runtime
        /// type selects the maps, including any included derived maps.
        /// </summary>
        private V08.MethodBuilderEntityRoot MapLibraryRootVer7ToVer8(V07.MethodBuilderEntityRoot sourceRoot)
        {
            return _mapper.Map<V08.MethodBuilderEntityRoot>(sourceRoot);
        }
    }
}
