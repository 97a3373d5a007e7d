/*
 * Converts a version 3 method builder entity tree into the version 4 entity tree with AutoMapper.
 * The constructor registers one map for each v3 type and its v4 counterpart, checks the whole
 * configuration, and keeps the resulting mapper. Convert then maps a root object in one call, and
 * AutoMapper walks its nested members and collections using the registered maps. Polymorphic
 * members (methods, assay steps, cycle templates, commands, rows and channel data) are tied
 * together with Include or IncludeBase, so a source object's runtime subtype picks the matching v4
 * subtype.
 */
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity.Positions;
using Version4 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4;
using WashImmobilizationCommandV4 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Immobilization.WashImmobilizationCommand;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version3To4
{
    /// <summary>
    /// Holds a fully configured mapper built once in the constructor, so each Convert call reuses
    /// the same map set without rebuilding it.
    /// </summary>
    public class MethodBuilderEntityConverterVersion3To4
    {
        #region private members
        /// <summary>
        /// Assigned only in the constructor and afterwards used only for Map calls, so the map set
        /// cannot change for the life of the instance.
        /// </summary>
        private readonly IMapper _mapper;
        #endregion private members

        #region constructor
        /// <summary>
        /// Any problem with the map definitions shows up here as an exception from the validation
        /// step below, not later during a Convert call.
        /// </summary>
        public MethodBuilderEntityConverterVersion3To4()
        {
            // defines the mapping for the entity in UI version 3 to version 4
            MapperConfiguration config = new MapperConfiguration(cfg =>
            {
                // With this setting a null source collection stays null in the v4 object instead
                // of being replaced by an empty collection.
                cfg.AllowNullCollections = true;
                // Null source member values are copied as null rather than causing a new
                // destination object to be created.
                cfg.AllowNullDestinationValues = true;
                // Lets the same type pair be registered more than once. PositioningGroup is mapped
                // both in the positioning section and again in the aux section, and without this
                // setting those repeated CreateMap calls would make the configuration fail.
                cfg.Advanced.AllowAdditiveTypeMapCreation = true;
                //MethodBuilderEntityRoot, covers MethodBuilderVersion3.EvaluationStepLibrary
                cfg.CreateMap<MethodBuilderEntityRoot, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntityRoot>();

                //covers MethodBuilderVersion3.StepTemplate on nigh and new methodbuilder
                cfg.CreateMap<Method, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Method>()
                    .Include<ImmobilizationMethod, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();
                // A derived map must be registered on its own as well as named in the base map's
                // Include. When a Method-typed member holds an ImmobilizationMethod, the base map
                // then produces the v4 ImmobilizationMethod rather than a plain v4 Method.
                cfg.CreateMap<ImmobilizationMethod, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();

                //covers MethodBuilderVersion3.CycleRunGridDefinition on nigh and new methodbuilder
                cfg.CreateMap<CycleRunListSettings, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.CycleRunList.CycleRunListSettings>();
                // Wherever a ColumnDefinition appears inside the mapped tree, it needs its own
                // map, because AutoMapper converts nested types only through registered maps.
                cfg.CreateMap<ColumnDefinition, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.CycleRunList.ColumnDefinition>();

                //covers MethodBuilderVersion3.PositioningSettings on nigh and new methodbuilder
                cfg.CreateMap<PositioningSettings, Old.Control.MethodBuilderEntityVersion.Version4.PositioningEntity.PositioningSettings>();
                // Plate, group, vial and position types each get a direct map so that the nested
                // positioning structure is converted level by level.
                cfg.CreateMap<PlateDefinition, Old.Control.MethodBuilderEntityVersion.Version4.PositioningEntity.PlateDefinition>();
                cfg.CreateMap<PositioningGroup, Old.Control.MethodBuilderEntityVersion.Version4.PositioningEntity.PositioningGroup>();
                cfg.CreateMap<PositioningVial, Old.Control.MethodBuilderEntityVersion.Version4.PositioningEntity.PositioningVial>();
                // EmptyPositioningVial has its own plain map and takes part in no Include chain
                // here, so it is chosen only when the source member's type resolves to it
                // directly.
                cfg.CreateMap<EmptyPositioningVial, Old.Control.MethodBuilderEntityVersion.Version4.PositioningEntity.EmptyPositioningVial>();
                cfg.CreateMap<PositioningVialVariable, Old.Control.MethodBuilderEntityVersion.Version4.PositioningEntity.PositioningVialVariable>();
                cfg.CreateMap<HotelPosition, Old.Control.MethodBuilderEntityVersion.Version4.PositioningEntity.Positions.HotelPosition>();
                cfg.CreateMap<InjectPosition, Old.Control.MethodBuilderEntityVersion.Version4.PositioningEntity.Positions.InjectPosition>();
                cfg.CreateMap<VialPosition, Old.Control.MethodBuilderEntityVersion.Version4.PositioningEntity.Positions.VialPosition>();

                //covers MethodBuilderVersion3.ChannelSelection on nigh and new methodbuilder
                cfg.CreateMap<ChannelSelection, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.ChannelSelection>();

                //covers MethodBuilderVersion3.AssayStep on nigh and new methodbuilder, for immobilization command type the immobilization command set of an assay step is mapped
                cfg.CreateMap<AssayStep, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.AssayStep>()
                    .Include<AssayStepImmobilization, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();
                // Same pattern as the method maps: together with the Include above, an
                // AssayStepImmobilization reached through an AssayStep member maps to the v4
                // immobilization subtype.
                cfg.CreateMap<AssayStepImmobilization, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();

                //covers MethodBuilderVersion3.Assaystep on nigh and new methodbuilder
                cfg.CreateMap<AssayStepCollection, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.AssayStepCollection>();

                //covers MethodBuilderVersion3.CycleTemplate on nigh and new methodbuilder
                cfg.CreateMap<CycleTemplate, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.CycleTemplate>()
                    .Include<ImmobilizationCycleTemplate, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();
                // Registers the derived cycle template map that the Include on the CycleTemplate
                // map refers to.
                cfg.CreateMap<ImmobilizationCycleTemplate, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();

                /// next section covers the mapping of instrument commands

                //base class for all commands
                cfg.CreateMap<BaseCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.BaseCommand>()
                    .Include<BaseImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                    .Include<AbaCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.AbaCommand>()
                    .Include<AnalyteCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.AnalyteCommand>()
                    .Include<CaptureCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.CaptureCommand>()
                    .Include<CarryOverCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.CarryOverCommand>()
                    .Include<EnhancementCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.EnhancementCommand>()
                    .Include<RegenerationCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.RegenerationCommand>()
                    .Include<SingleCycleKineticsCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>()
                    .Include<SolventCorrectionClassicCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>()
                    .Include<WaitCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.WaitCommand>()
                    .Include<WashCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.WashCommand>();

                //all immobilization commands
                cfg.CreateMap<BaseImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                    .Include<InjectImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
                    .Include<WashImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();

                // The BaseImmobilizationCommand Include list only selects which derived map to
                // use; these two lines supply the derived maps themselves.
                cfg.CreateMap<InjectImmobilizationCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>();
                // The alias names the v4 type, because the unqualified WashImmobilizationCommand
                // in this file resolves to the v3 type through the using directives.
                cfg.CreateMap<WashImmobilizationCommand, WashImmobilizationCommandV4>();

                //all applicaiton commands
                cfg.CreateMap<AbaCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.AbaCommand>()
                    .ForMember(target => target.Concentration, opt => opt.Ignore())
                    .ForMember(target => target.MolecularWeight, opt => opt.Ignore());

                // Including GeneralCommand means a GeneralCommand held in an AnalyteCommand-typed
                // member maps to the v4 GeneralCommand. The two ignored members are inherited by
                // that derived map.
                cfg.CreateMap<AnalyteCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.AnalyteCommand>()
                    .Include<GeneralCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.GeneralCommand>()
                    .ForMember(target => target.Concentration, opt => opt.Ignore())
                    .ForMember(target => target.MolecularWeight, opt => opt.Ignore());

                // Concentration and MolecularWeight on the v4 command are skipped both by mapping
                // and by validation, so they keep whatever value the new v4 object was constructed
                // with.
                cfg.CreateMap<CaptureCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.CaptureCommand>()
                    .ForMember(target => target.Concentration, opt => opt.Ignore())
                    .ForMember(target => target.MolecularWeight, opt => opt.Ignore());

                // No members are excluded, so every v4 member is filled by name from the v3
                // object, and validation requires a source for each one.
                cfg.CreateMap<CarryOverCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.CarryOverCommand>();

                // CustomVariable is not part of any command Include list. This map only serves
                // places where a CustomVariable appears as a nested member or collection element.
                cfg.CreateMap<CustomVariable, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.CustomVariable>();

                // Same exclusion of Concentration and MolecularWeight as for the Aba, Analyte and
                // Capture commands.
                cfg.CreateMap<EnhancementCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.EnhancementCommand>()
                    .ForMember(target => target.Concentration, opt => opt.Ignore())
                    .ForMember(target => target.MolecularWeight, opt => opt.Ignore());

                // Although no ForMember appears here, this map inherits the Concentration and
                // MolecularWeight ignores from the AnalyteCommand map through its Include.
                cfg.CreateMap<GeneralCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.GeneralCommand>();

                // A plain by-name map; it is reached through the BaseCommand Include when a member
                // typed as a base command holds a RegenerationCommand.
                cfg.CreateMap<RegenerationCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.RegenerationCommand>();

                // Only MolecularWeight is excluded here, so any other v4 member, unlike in the
                // commands above, must be fillable by name from the v3 object.
                cfg.CreateMap<SingleCycleKineticsCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>()
                    .ForMember(target => target.MolecularWeight, opt => opt.Ignore())
                    ;
                // Plain by-name maps for the remaining command types named in the BaseCommand
                // Include list.
                cfg.CreateMap<SolventCorrectionClassicCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>();

                cfg.CreateMap<WaitCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.WaitCommand>();

                cfg.CreateMap<WashCommand, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands.WashCommand>();

                // common aux map stuff
                cfg.CreateMap<PositioningGroup, Old.Control.MethodBuilderEntityVersion.Version4.PositioningEntity.PositioningGroup>();
                // Maps for types that appear as collection elements. AutoMapper converts a
                // collection by mapping each element, so an element type without a map would fail
                // validation.
                cfg.CreateMap<AssayStepCycleRunCollection, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.AssayStepCycleRunCollection>();
                // also need to do mapping for all collections you gonna use.
                cfg.CreateMap<CycleInstance, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.CycleInstance>();
                // Row and cycle data element maps used while converting the per-cycle run data.
                cfg.CreateMap<CycleDataRow, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.CycleDataRow>();
                cfg.CreateMap<CommandCycleData, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.CommandCycleData>();

                // The interface map is the base for the concrete row maps below. IncludeBase makes
                // each concrete map inherit its member configuration and registers it, so an
                // ICommandPositionRow element picks the map for its runtime type.
                cfg.CreateMap<ICommandPositionRow, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.ICommandPositionRow>();
                cfg.CreateMap<CommandPositionRow, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.CommandPositionRow>()
                    .IncludeBase<ICommandPositionRow, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.ICommandPositionRow>();
                // Base map for channel cycle data. The three concrete variants below attach to it
                // with IncludeBase, the same way the position row maps do.
                cfg.CreateMap<ICommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.ICommandChannelCycleData>();
                // The mapped row variant hangs off the same interface base as CommandPositionRow,
                // so a collection of ICommandPositionRow can hold both kinds and each keeps its
                // own v4 type.
                cfg.CreateMap<CommandPositionRowMapped, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.CommandPositionRowMapped>()
                    .IncludeBase<ICommandPositionRow, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.ICommandPositionRow>();

                // channel samples
                cfg.CreateMap<CommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.CommandChannelCycleData>()
                    .IncludeBase<ICommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.ICommandChannelCycleData>();
                // The single cycle kinetics variant of channel data gets its own pair, so its v4
                // counterpart is produced instead of the general mapped variant.
                cfg.CreateMap<CommandChannelCycleDataMappedSingleCycleKinetics, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics>()
                    .IncludeBase<ICommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.ICommandChannelCycleData>();
                cfg.CreateMap<CommandChannelCycleDataMapped, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.CommandChannelCycleDataMapped>()
                    .IncludeBase<ICommandChannelCycleData, Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.ICommandChannelCycleData>();
            });
            // Throws if any v4 member in a registered map has no matching source and is not
            // ignored. A bad map therefore stops construction before anything is converted.
            config.AssertConfigurationIsValid();
            // The mapper is built from the validated configuration and stored; the configuration
            // object itself is not kept.
            _mapper = config.CreateMapper();
        }
        #endregion constructor

        #region public methods
        /// <summary>
        /// Public entry point. It hands the root straight to the private mapping method and returns
        /// the newly built v4 root.
        /// </summary>
        public Version4.MethodBuilderEntityRoot Convert(MethodBuilderEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return MapLibraryRootVer3ToVer4(sourceVersionEvaluationEntityRoot);
        }
        #endregion public methods

        #region private methods
        /// <summary>
        /// A single Map call converts the whole tree, because nested members and collections are
        /// resolved through the maps registered in the constructor.
        /// </summary>
        private Version4.MethodBuilderEntityRoot MapLibraryRootVer3ToVer4(MethodBuilderEntityRoot sourceRoot)
        {
            // The destination type is fixed as the v4 root, and the source runtime type selects
            // the map. The result is a new v4 object graph.
            Version4.MethodBuilderEntityRoot res = _mapper.Map<Version4.MethodBuilderEntityRoot>(sourceRoot);
            return res;
        }
        #endregion private methods
    }
}
