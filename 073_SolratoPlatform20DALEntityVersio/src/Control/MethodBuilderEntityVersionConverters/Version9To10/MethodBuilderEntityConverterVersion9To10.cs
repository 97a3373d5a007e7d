/*
 * Converts a version 9 method-builder entity graph into the matching version 10 types by copying
 * members through a single AutoMapper mapper. The constructor registers a map for every type pair
 * in the graph and uses Include and IncludeBase links so that objects held through a base or
 * interface reference become the right version 10 subtype. It then validates the configuration and
 * builds the mapper once. Convert is the only public entry, and it hands the root to that mapper,
 * which walks the whole graph. Positioning vials get the only custom step: their nullable numbers
 * are wrapped in PositioningValue objects after the copy.
 */
using System;
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version9To10
{
    /// <summary>
    /// Construction builds and validates the full map set, so one instance can serve many Convert
    /// calls without rebuilding it.
    /// </summary>
    public class MethodBuilderEntityConverterVersion9To10
    {
        /// <summary>
        /// Set only in the constructor and read by the private mapping method.
        /// </summary>
        private readonly IMapper _mapper;

        public MethodBuilderEntityConverterVersion9To10()
        {
            var configProvider = new MapperConfiguration(provider =>
            {
                // A null source collection stays null in the version 10 graph instead of being
                // turned into an empty collection.
                provider.AllowNullCollections = true;
                // Null source members map to null targets rather than to newly created default
                // objects.
                provider.AllowNullDestinationValues = true;
                // Lets the same source/target pair be registered more than once, with the
                // registrations merged instead of rejected. PositioningGroup is registered twice
                // below.
                provider.Advanced.AllowAdditiveTypeMapCreation = true;

                // Root map; its nested members are converted by recursion through the maps
                // registered after it.
                provider.CreateMap<MethodBuilderEntityRoot, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntityRoot>();

                // Include makes a Method whose runtime type is ImmobilizationMethod map to the
                // version 10 ImmobilizationMethod rather than to the base class. The derived pair
                // still needs its own CreateMap, which follows.
                provider.CreateMap<Method, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Method>()
                    .Include<ImmobilizationMethod, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();
                provider.CreateMap<ImmobilizationMethod, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();

                provider.CreateMap<ControlTypeSolution, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.ControlTypeSolution>();
                provider.CreateMap<CycleRunListSettings, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.CycleRunList.CycleRunListSettings>();

                provider.CreateMap<ColumnDefinition, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.CycleRunList.ColumnDefinition>();
                // Entry point for the positioning part of the graph; plates, groups, vials and
                // positions below are reached from here through member recursion.
                provider.CreateMap<PositioningSettings, Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity.PositioningSettings>();
                provider.CreateMap<PlateDefinition, Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity.PlateDefinition>();
                provider.CreateMap<PositioningGroup, Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity.PositioningGroup>();
                // Concentration, Dilution and MolecularWeight are nullable doubles in version 9
                // but PositioningValue wrappers in version 10. They are ignored so that the
                // automatic copy and the configuration check skip them, and MapNullToNull fills
                // them after the remaining members are copied.
                provider.CreateMap<PositioningVial, Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity.PositioningVial>()
                    .Include<EmptyPositioningVial, Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity.EmptyPositioningVial>().ForMember(
                        target => target.Concentration,
                        opt => opt.Ignore()).ForMember(
                        target => target.Dilution,
                        opt => opt.Ignore()).ForMember(
                        target => target.MolecularWeight,
                        opt => opt.Ignore()).AfterMap(MapNullToNull);

                // A vial whose runtime type is EmptyPositioningVial, reached through a
                // PositioningVial reference, keeps its subtype through the Include above.
                provider.CreateMap<EmptyPositioningVial, Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity.EmptyPositioningVial>();

                provider.CreateMap<PositioningVialVariable, Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity.PositioningVialVariable>();

                // Position types are mapped one to one with no custom rules, so their members must
                // match by name across versions.
                provider.CreateMap<HotelPosition, Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity.Positions.HotelPosition>();
                provider.CreateMap<InjectPosition, Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity.Positions.InjectPosition>();
                provider.CreateMap<VialPosition, Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity.Positions.VialPosition>();

                provider.CreateMap<ChannelSelection, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.ChannelSelection>();

                // An AssayStepImmobilization held as an AssayStep is converted to the version 10
                // immobilization subtype via this Include.
                provider.CreateMap<AssayStep, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.AssayStep>()
                    .Include<AssayStepImmobilization, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();
                provider.CreateMap<AssayStepImmobilization, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();

                provider.CreateMap<AssayStepCollection, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.AssayStepCollection>();

                // Same base-plus-Include pattern as Method and AssayStep, applied to cycle
                // templates.
                provider.CreateMap<CycleTemplate, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.CycleTemplate>()
                    .Include<ImmobilizationCycleTemplate, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();
                provider.CreateMap<ImmobilizationCycleTemplate, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();

                // When a BaseCommand reference is mapped, the runtime subtype selects the map. For
                // example, a WashCommand stored in a command collection becomes a version 10
                // WashCommand. A subtype needs both an Include here and its own CreateMap below.
                provider.CreateMap<BaseCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.BaseCommand>()
                    .Include<BaseImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                    .Include<AbaCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.AbaCommand>()
                    .Include<AnalyteCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.AnalyteCommand>()
                    .Include<CaptureCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.CaptureCommand>()
                    .Include<CarryOverCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.CarryOverCommand>()
                    .Include<EnhancementCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.EnhancementCommand>()
                    .Include<RegenerationCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.RegenerationCommand>()
                    .Include<SingleCycleKineticsCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>()
                    .Include<SolventCorrectionClassicCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>()
                    .Include<WaitCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.WaitCommand>()
                    .Include<WashCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.WashCommand>()
                    .Include<DualCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.DualCommand>()
                    .Include<DualPartACommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.DualPartACommand>();

                // Second level of the command hierarchy: inject and wash immobilization commands
                // are reached through BaseImmobilizationCommand, which is itself included under
                // BaseCommand.
                provider.CreateMap<BaseImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                    .Include<InjectImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
                    .Include<WashImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();
                provider.CreateMap<InjectImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>();
                provider.CreateMap<WashImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();

                provider.CreateMap<AbaCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.AbaCommand>();

                // GeneralCommand is included under AnalyteCommand rather than under BaseCommand. A
                // GeneralCommand held as a BaseCommand therefore passes through two Include levels
                // before its own map is chosen.
                provider.CreateMap<AnalyteCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.AnalyteCommand>().Include<GeneralCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.GeneralCommand>();
                provider.CreateMap<CaptureCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.CaptureCommand>();
                provider.CreateMap<CarryOverCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.CarryOverCommand>();
                // CustomVariable is not part of the command hierarchy and is converted wherever a
                // command member holds one.
                provider.CreateMap<CustomVariable, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.CustomVariable>();
                provider.CreateMap<EnhancementCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.EnhancementCommand>();
                provider.CreateMap<GeneralCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.GeneralCommand>();
                provider.CreateMap<RegenerationCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.RegenerationCommand>();
                provider.CreateMap<SingleCycleKineticsCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>();
                provider.CreateMap<SolventCorrectionClassicCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>();
                provider.CreateMap<WaitCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.WaitCommand>();
                provider.CreateMap<WashCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.WashCommand>();
                provider.CreateMap<DualCommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.DualCommand>();
                provider.CreateMap<DualPartACommand, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands.DualPartACommand>();

                // PositioningEntity
                provider.CreateMap<PositioningGroup, Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity.PositioningGroup>();

                // Cycle-run collections, instances and data rows are plain one-to-one maps with no
                // custom configuration.
                provider.CreateMap<AssayStepCycleRunCollection, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.AssayStepCycleRunCollection>();
                provider.CreateMap<CycleInstance, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.CycleInstance>();
                provider.CreateMap<CycleDataRow, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.CycleDataRow>();

                provider.CreateMap<CommandCycleData, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.CommandCycleData>();
                // Interface map shared by the three concrete row maps below. Through IncludeBase
                // they inherit its member configuration, so rules set here apply to all of them.
                provider.CreateMap<ICommandPositionRow, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.ICommandPositionRow>();
                provider.CreateMap<CommandPositionRow, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.CommandPositionRow>().IncludeBase<ICommandPositionRow, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.ICommandPositionRow>();
                provider.CreateMap<CommandPositionRowMapped, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.CommandPositionRowMapped>().IncludeBase<ICommandPositionRow, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.ICommandPositionRow>();
                // Same shared-interface arrangement for channel cycle data: the three concrete
                // classes that follow inherit this map through IncludeBase.
                provider.CreateMap<ICommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.ICommandChannelCycleData>();
                provider.CreateMap<CommandPositionRowMappedSingleCycleKinetics, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics>().IncludeBase<ICommandPositionRow, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.ICommandPositionRow>();

                provider.CreateMap<CommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.CommandChannelCycleData>().IncludeBase<ICommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.ICommandChannelCycleData>();
                provider.CreateMap<CommandChannelCycleDataMappedSingleCycleKinetics, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics>().IncludeBase<ICommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.ICommandChannelCycleData>();
                provider.CreateMap<CommandChannelCycleDataMapped, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.CommandChannelCycleDataMapped>().IncludeBase<ICommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.ICommandChannelCycleData>();

            });
            // Throws if any version 10 member has no matching source member and is not ignored. A
            // member added to a version 10 type without a version 9 counterpart therefore fails
            // here at construction rather than partway through a conversion.
            configProvider.AssertConfigurationIsValid();
            // The mapper is created only after validation succeeds, so a constructed instance
            // always holds a checked configuration.
            _mapper = configProvider.CreateMapper();
        }

        /// <summary>
        /// Runs after each PositioningVial map, once the ordinary members are copied. It overwrites
        /// the three ignored members with fresh wrappers built from the source values, so a missing
        /// value becomes an explicit not-used marker.
        /// </summary>
        private void MapNullToNull(PositioningVial src, Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity.PositioningVial dst)
        {
            // Each member is converted separately, so a vial can have Concentration used while
            // Dilution is unused.
            dst.Concentration = ConvertCurrentToUnusedIfNull(src.Concentration);
            dst.Dilution = ConvertCurrentToUnusedIfNull(src.Dilution);
            dst.MolecularWeight = ConvertCurrentToUnusedIfNull(src.MolecularWeight);
        }

        /// <summary>
        /// Examples: 2.5 gives Used = true with Value = 2.5; null gives Used = false with Value not
        /// set. Each call creates a new wrapper, so no two vials share one instance.
        /// </summary>
        private static Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity.PositioningValue<double?> ConvertCurrentToUnusedIfNull(double? current)
        {
            // A missing value is marked unused rather than carried over as a null wrapper.
            if (current == null)
            {
                return new Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity.PositioningValue<double?>()
                {
                    Used = false
                };
            }

            return new Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity.PositioningValue<double?>()
            {
                Used = true,
                Value = current
            };
        }

        /// <summary>
        /// Public entry point. With AllowNullDestinationValues on, a null root maps to a null
        /// result.
        /// </summary>
        public Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntityRoot Convert(MethodBuilderEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return MapLibraryRootVer7ToVer8(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Maps the entire root graph in one call; every nested object is created by the maps
        /// registered in the constructor.
        /// </summary>
        private Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntityRoot MapLibraryRootVer7ToVer8(
            MethodBuilderEntityRoot sourceRoot)
        {
            return _mapper.Map<Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntityRoot>(sourceRoot);
        }
    }
}
