/*
 * Builds and caches two AutoMapper configurations that copy a method-builder object graph between
 * the model types and the DAL entity types of the same names, one configuration per direction.
 * Each configuration is created on the first read of its property, kept in a static field and
 * returned as is on later reads. Both directions declare matching pairs for methods, assay steps,
 * cycle templates, the command hierarchy, positioning data and per-cycle command data. Base maps
 * list their subclasses with Include so that a base-typed reference maps to the matching derived
 * type. Only the entity-to-model direction fills InstrumentCommandConfigurationWrapper from
 * InstrumentCommandConfigurationWrapperResolver and forces the immobilization tray flag.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    using System;

    using AutoMapper;

    using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
    using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
    using Solrato.Platform20.Common.Positioning.Positions;
    using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity;

    using Solrato.Platform20.Common.Positioning;

    /// <summary>
    /// Exposes MapperConfiguration objects rather than mappers; an AutoMapper MapperConfiguration
    /// is what IMapper instances are created from, so every mapper built from one property shares
    /// the same set of type pairs.
    /// </summary>
    internal static class MappingHandler
    {
        /// <summary>
        /// Cache for the model-to-entity configuration; it is null until
        /// ToMethodBuilderEntityMapperConfiguration is first read and is not reset anywhere in this
        /// class.
        /// </summary>
        private static MapperConfiguration _toMethodBuilderEntityMapperConfiguration;

        /// <summary>
        /// Cache for the entity-to-model configuration; it is filled on the first read of
        /// ToMethodBuilderModelMapperConfiguration and is not reset anywhere in this class.
        /// </summary>
        private static MapperConfiguration _toMethodBuilderModelMapperConfiguration;

        /// <summary>
        /// Returns the configuration that turns model objects into DAL entity objects; the maps are
        /// declared once inside the constructor lambda, which AutoMapper runs while building the
        /// configuration.
        /// </summary>
        internal static MapperConfiguration ToMethodBuilderEntityMapperConfiguration
        {
            get
            {
                // Only the first read builds the configuration; every later read returns the
                // cached instance, so an edit to the lambda below affects only a newly started
                // process.
                if (_toMethodBuilderEntityMapperConfiguration == null)
                {
                    _toMethodBuilderEntityMapperConfiguration = new MapperConfiguration(c =>
                        {
                            // A property takes part only if its getter is public, internal
                            // (IsAssembly) or private; a getter that is protected or protected
                            // internal fails all three tests, so that property is neither read nor
                            // written.
                            c.ShouldMapProperty = p => p.GetMethod.IsPublic || p.GetMethod.IsAssembly || p.GetMethod.IsPrivate;

                            // *****************************
                            // From to Methodbuilder Entity
                            // *****************************
                            c.CreateMap<Method, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Method>()
                                .Include<ImmobilizationMethod, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();

                            // Include on the base map only names the derived pair; the derived
                            // pair still needs its own CreateMap, as here, for an
                            // ImmobilizationMethod held as a Method to map to the entity
                            // ImmobilizationMethod and not only to its base members.
                            c.CreateMap<ImmobilizationMethod, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();
                                
                            // Plain pairs like this one copy members that match by name under the
                            // getter filter above, with no custom rules.
                            c.CreateMap<ControlTypeSolution, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ControlTypeSolution>();
                            // Both types are reached through the CycleRunList qualifier on each
                            // side, so the model and entity types with these names are paired only
                            // here.
                            c.CreateMap<CycleRunList.CycleRunListSettings, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CycleRunList.CycleRunListSettings>();
                            c.CreateMap<CycleRunList.ColumnDefinition, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CycleRunList.ColumnDefinition>();

                            // ************
                            // Positioning
                            // ************
                            c.CreateMap<PositioningSettings, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.PositioningSettings>();
                            // The positioning types map member for member; the maps below add
                            // subtype dispatch and one custom value rule.
                            c.CreateMap<PlateDefinition, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.PlateDefinition>();
                            c.CreateMap<PositioningGroup, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.PositioningGroup>();
                            // With this Include, a PositioningVial reference that holds an
                            // EmptyPositioningVial becomes an entity EmptyPositioningVial rather
                            // than a base PositioningVial.
                            c.CreateMap<PositioningVial, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.PositioningVial>()
                                    .Include<EmptyPositioningVial, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.EmptyPositioningVial>();
                            // The generic pair is closed over double? only; a PositioningValue
                            // with any other type argument has no map in this configuration.
                            c.CreateMap<PositioningValue<double?>, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.PositioningValue<double?>>();
                            // Target of the Include on the PositioningVial map above; without this
                            // declaration that Include has no derived map to use.
                            c.CreateMap<EmptyPositioningVial, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.EmptyPositioningVial>();
                            
                            // PositioningVialVariable to track if the value is an int (use "as string" instead of "is string" for code style reasons)
                            c.CreateMap<PositioningVialVariable, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.PositioningVialVariable>()
                                .ForMember(dest => dest.Value, opts => opts.MapFrom(src => MapPositionVialVariableValue(src.Value)));

                            // The three position types have separate maps with no Include between
                            // them, so each maps only when its runtime type matches its own pair.
                            c.CreateMap<HotelPosition, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.Positions.HotelPosition>();
                            c.CreateMap<InjectPosition, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.Positions.InjectPosition>();
                            c.CreateMap<VialPosition, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.Positions.VialPosition>();

                            // ****************
                            // Methodbuilder
                            // ****************
                            c.CreateMap<ChannelSelection, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ChannelSelection>();
                            // Assay steps use the same base-plus-Include pattern: an
                            // AssayStepImmobilization held as an AssayStep keeps its derived type
                            // in the entity.
                            c.CreateMap<AssayStep, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.AssayStep>()
                                    .Include<AssayStepImmobilization, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();
                            c.CreateMap<AssayStepImmobilization, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();
                                
                            // The collection type maps on its own, and its members are mapped
                            // through the AssayStep maps declared above.
                            c.CreateMap<AssayStepCollection, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.AssayStepCollection>();
                            // Cycle templates dispatch to ImmobilizationCycleTemplate in the same
                            // way when the runtime object is of that type.
                            c.CreateMap<CycleTemplate, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CycleTemplate>()
                                    .Include<ImmobilizationCycleTemplate, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();

                            c.CreateMap<ImmobilizationCycleTemplate, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();

                            // The command hierarchy lists thirteen derived pairs under
                            // BaseCommand; adding a command type takes both an Include here and
                            // its own CreateMap below, and the same two entries in the
                            // entity-to-model configuration, or the new type maps as a bare
                            // BaseCommand.
                            c.CreateMap<BaseCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.BaseCommand>()
                                .Include<BaseImmobilizationCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                                .Include<AbaCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.AbaCommand>()
                                .Include<AnalyteCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.AnalyteCommand>()
                                .Include<CaptureCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.CaptureCommand>()
                                .Include<CarryOverCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.CarryOverCommand>()
                                .Include<EnhancementCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.EnhancementCommand>()
                                .Include<RegenerationCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.RegenerationCommand>()
                                .Include<SingleCycleKineticsCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>()
                                .Include<SolventCorrectionClassicCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>()
                                .Include<WaitCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.WaitCommand>()
                                .Include<WashCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.WashCommand>()
                                .Include<DualCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.DualCommand>()
                                .Include<DualPartACommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.DualPartACommand>();

                            // Second level of the command hierarchy: an immobilization command
                            // reaches its inject or wash subtype through this Include after the
                            // BaseCommand Include has chosen BaseImmobilizationCommand.
                            c.CreateMap<BaseImmobilizationCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                                .Include<InjectImmobilizationCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
                                .Include<WashImmobilizationCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();

                            // Derived immobilization command maps that the Include directly above
                            // points to.
                            c.CreateMap<InjectImmobilizationCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>();
                            c.CreateMap<WashImmobilizationCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();

                            // From here each derived command type gets its own declaration, which
                            // the Include list on the BaseCommand map refers to.
                            c.CreateMap<AbaCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.AbaCommand>();
                            // AnalyteCommand is itself a base here: its Include sends a
                            // GeneralCommand source to the entity GeneralCommand.
                            c.CreateMap<AnalyteCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.AnalyteCommand>()
                                .Include<GeneralCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.GeneralCommand>();
                                
                            c.CreateMap<CaptureCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.CaptureCommand>();
                            c.CreateMap<CarryOverCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.CarryOverCommand>();
                            
                            // CustomVariable is written as Commands.CustomVariable on both sides,
                            // pairing the model type in the Commands namespace with the entity
                            // type in the entity Commands namespace.
                            c.CreateMap<Commands.CustomVariable, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.CustomVariable>();
                            c.CreateMap<EnhancementCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.EnhancementCommand>();
                            // Target of the Include on the AnalyteCommand map above.
                            c.CreateMap<GeneralCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.GeneralCommand>();
                            c.CreateMap<RegenerationCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.RegenerationCommand>();
                            c.CreateMap<SingleCycleKineticsCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>();
                            c.CreateMap<SolventCorrectionClassicCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>();
                            c.CreateMap<WaitCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.WaitCommand>();
                            c.CreateMap<WashCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.WashCommand>();
                            // DualCommand and DualPartACommand each appear in the BaseCommand
                            // Include list and each have their own map, so either runtime type
                            // keeps its own entity type.
                            c.CreateMap<DualCommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.DualCommand>();
                            c.CreateMap<DualPartACommand, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.DualPartACommand>();

                            c.CreateMap<PositioningGroup, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.PositioningGroup>();

                            #region Map CommandCycleData

                            // Per-cycle run data: the run collection, cycle instances, data rows
                            // and command cycle data each map by matching member names.
                            c.CreateMap<AssayStepCycleRunCollection, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.AssayStepCycleRunCollection>();
                            c.CreateMap<CycleInstance, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CycleInstance>();
                            c.CreateMap<CycleDataRow, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CycleDataRow>();
                            c.CreateMap<CommandCycleData, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandCycleData>();

                            // Interface-to-interface pairs serve as the base configuration that
                            // the concrete row and channel-data maps below pull in through
                            // IncludeBase.
                            c.CreateMap<ICommandPositionRow, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandPositionRow>();
                            c.CreateMap<ICommandChannelCycleData, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandChannelCycleData>();
                            // IncludeBase makes this concrete map inherit whatever is configured
                            // on the ICommandPositionRow pair; nothing is configured there now, so
                            // any rule added to that pair will then apply to all three row types.
                            c.CreateMap<CommandPositionRow, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandPositionRow>().IncludeBase<ICommandPositionRow, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandPositionRow>();
                            c.CreateMap<CommandPositionRowMapped, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandPositionRowMapped>().IncludeBase<ICommandPositionRow, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandPositionRow>();
                            c.CreateMap<CommandPositionRowMappedSingleCycleKinetics, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics>().IncludeBase<ICommandPositionRow, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandPositionRow>();

                            // The three channel-data types inherit from the
                            // ICommandChannelCycleData pair in the same way as the row types
                            // above.
                            c.CreateMap<CommandChannelCycleData, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandChannelCycleData>().IncludeBase<ICommandChannelCycleData, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandChannelCycleData>();
                            c.CreateMap<CommandChannelCycleDataMappedSingleCycleKinetics, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics>().IncludeBase<ICommandChannelCycleData, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandChannelCycleData>();
                            c.CreateMap<CommandChannelCycleDataMapped, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandChannelCycleDataMapped>().IncludeBase<ICommandChannelCycleData, DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandChannelCycleData>();
                            #endregion
                        });
                }

                // Returns the cached instance, which the block above fills on the first read.
                return _toMethodBuilderEntityMapperConfiguration;
            }
        }

        /// <summary>
        /// Returns the configuration that turns DAL entity objects back into model objects; it
        /// mirrors the pairs above, with two after-map hooks and one forced member added.
        /// </summary>
        internal static MapperConfiguration ToMethodBuilderModelMapperConfiguration
        {
            get
            {
                // This call sits before the null check, so it runs on every read of the property
                // and not only on the first; the AfterMap hooks below read GetSharedObject from
                // the same resolver, which puts each read of this property ahead of the mapping
                // that uses the result.
                InstrumentCommandConfigurationWrapperResolver.PrepareForNewMapping();

                // Only the first read builds the configuration; later reads skip the lambda but
                // still run the PrepareForNewMapping call above.
                if (_toMethodBuilderModelMapperConfiguration == null)
                {
                    _toMethodBuilderModelMapperConfiguration = new MapperConfiguration(c =>
                    {
                        // Same getter filter as the other direction, so the two configurations
                        // read and write the same set of properties.
                        c.ShouldMapProperty = p => p.GetMethod.IsPublic || p.GetMethod.IsAssembly || p.GetMethod.IsPrivate;
                        
                        // *****************************
                        // From Methodbuilder Entity
                        // *****************************
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Method, Method>()
                                .AfterMap((src, dest) =>
                                {
                                    // After the members have been copied,
                                    // InstrumentCommandConfigurationWrapper is set from the
                                    // resolver and any value copied by name is replaced. Through
                                    // the Include, the ImmobilizationMethod map inherits this
                                    // AfterMap, so an immobilization method gets the value as
                                    // well.
                                    dest.InstrumentCommandConfigurationWrapper = InstrumentCommandConfigurationWrapperResolver.GetSharedObject();
                                })
                                .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.ImmobilizationMethod, ImmobilizationMethod>();

                        // TrayTemperatureFixed is always set to true for an ImmobilizationMethod,
                        // whatever the entity holds: a stored false comes back as true. A plain
                        // Method keeps the value copied from its entity.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.ImmobilizationMethod, ImmobilizationMethod>()
                                .ForMember(target => target.TrayTemperatureFixed, opt => opt.MapFrom(src => true));
                                
                        // Plain reverse pairs; they copy members by name under the getter filter.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ControlTypeSolution, ControlTypeSolution>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CycleRunList.CycleRunListSettings, CycleRunList.CycleRunListSettings>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CycleRunList.ColumnDefinition, CycleRunList.ColumnDefinition>();

                        // ************
                        // Positioning
                        // ************
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.PositioningSettings, PositioningSettings>();
                        // Reverse positioning maps, matching the model-to-entity ones above.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.PlateDefinition, PlateDefinition>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.PositioningGroup, PositioningGroup>();
                        // An entity EmptyPositioningVial held as a PositioningVial comes back as a
                        // model EmptyPositioningVial through this Include.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.PositioningVial, PositioningVial>()
                                .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.EmptyPositioningVial, EmptyPositioningVial>();
                        // Closed over double? only, matching the pair in the other direction.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.PositioningValue<double?>, PositioningValue<double?>>();
                        // Target of the Include on the PositioningVial map above.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.EmptyPositioningVial, EmptyPositioningVial>();

                        // PositioningVialVariable to track if the value is an int (use "as string" instead of "is string" for code style reasons)
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.PositioningVialVariable, PositioningVialVariable>()
                                .ForMember(dest => dest.Value, opts => opts.MapFrom(src => MapPositionVialVariableValue(src.Value)));

                        // Each position type maps only from its own entity type; no Include links
                        // them.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.Positions.HotelPosition, HotelPosition>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.Positions.InjectPosition, InjectPosition>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.Positions.VialPosition, VialPosition>();

                        // ****************
                        // Methodbuilder
                        // ****************
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ChannelSelection, ChannelSelection>();
                        // Reverse assay step maps keep the AssayStepImmobilization subtype in the
                        // same way.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.AssayStep, AssayStep>()
                                .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.AssayStepImmobilization, AssayStepImmobilization>();

                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.AssayStepImmobilization, AssayStepImmobilization>();
                                
                        // The collection maps on its own, and its members go through the AssayStep
                        // maps above.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.AssayStepCollection, AssayStepCollection>();
                        // Reverse cycle template maps keep the ImmobilizationCycleTemplate subtype
                        // through the Include.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CycleTemplate, CycleTemplate>()
                                .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate, ImmobilizationCycleTemplate>();

                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate, ImmobilizationCycleTemplate>();

                        // Reverse command hierarchy: the same thirteen derived pairs as the
                        // model-to-entity direction, plus an AfterMap that the included derived
                        // maps inherit.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.BaseCommand, BaseCommand>()
                                .AfterMap((src, dest) =>
                                {
                                    // Each mapped command, of any listed subtype, gets
                                    // InstrumentCommandConfigurationWrapper from GetSharedObject
                                    // after its members are copied, just like the Method hook
                                    // above; any value copied from the entity is replaced.
                                    dest.InstrumentCommandConfigurationWrapper = InstrumentCommandConfigurationWrapperResolver.GetSharedObject();
                                })
                            .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, BaseImmobilizationCommand>()
                            .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.AbaCommand, AbaCommand>()
                            .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.AnalyteCommand, AnalyteCommand>()
                            .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.CaptureCommand, CaptureCommand>()
                            .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.CarryOverCommand, CarryOverCommand>()
                            .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.EnhancementCommand, EnhancementCommand>()
                            .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.RegenerationCommand, RegenerationCommand>()
                            .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, SingleCycleKineticsCommand>()
                            .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, SolventCorrectionClassicCommand>()
                            .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.WaitCommand, WaitCommand>()
                            .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.WashCommand, WashCommand>()
                            .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.DualCommand, DualCommand>()
                            .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.DualPartACommand, DualPartACommand>();

                        // The immobilization command level dispatches to the inject and wash
                        // subtypes, as in the other direction.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, BaseImmobilizationCommand>()
                                .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, InjectImmobilizationCommand>()
                            .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, WashImmobilizationCommand>();

                        // Derived immobilization command maps targeted by the Include above.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, InjectImmobilizationCommand>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, WashImmobilizationCommand>();

                        // The derived command maps that the BaseCommand Include list needs, one
                        // for each subtype.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.AbaCommand, AbaCommand>();
                        // GeneralCommand is reached through AnalyteCommand, mirroring the Include
                        // in the other direction.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.AnalyteCommand, AnalyteCommand>()
                                .Include<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.GeneralCommand, GeneralCommand>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.CaptureCommand, CaptureCommand>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.CarryOverCommand, CarryOverCommand>();
                        // The Commands qualifier pairs the entity CustomVariable with the model
                        // type in the Commands namespace.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.CustomVariable, Commands.CustomVariable>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.EnhancementCommand, EnhancementCommand>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.GeneralCommand, GeneralCommand>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.RegenerationCommand, RegenerationCommand>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, SingleCycleKineticsCommand>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, SolventCorrectionClassicCommand>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.WaitCommand, WaitCommand>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.WashCommand, WashCommand>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.DualCommand, DualCommand>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.DualPartACommand, DualPartACommand>();

                        // PositioningGroup entities map back member for member.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.PositioningGroup, PositioningGroup>();
                            
                        #region Map CommandCycleData

                        // Per-cycle run data maps back by member name, as in the other direction.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.AssayStepCycleRunCollection, AssayStepCycleRunCollection>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CycleInstance, CycleInstance>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CycleDataRow, CycleDataRow>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandCycleData, CommandCycleData>();

                        // Interface pairs that the concrete row and channel-data maps below
                        // inherit through IncludeBase.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandPositionRow, ICommandPositionRow>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandChannelCycleData, ICommandChannelCycleData>();
                        // Concrete position-row maps take any rules set on the ICommandPositionRow
                        // pair through IncludeBase.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandPositionRow, CommandPositionRow>().IncludeBase<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandPositionRow, ICommandPositionRow>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandPositionRowMapped, CommandPositionRowMapped>().IncludeBase<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandPositionRow, ICommandPositionRow>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics, CommandPositionRowMappedSingleCycleKinetics>().IncludeBase<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandPositionRow, ICommandPositionRow>();

                        // Concrete channel-data maps take any rules set on the
                        // ICommandChannelCycleData pair through IncludeBase.
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandChannelCycleData, CommandChannelCycleData>().IncludeBase<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandChannelCycleData, ICommandChannelCycleData>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandChannelCycleDataMapped, CommandChannelCycleDataMapped>().IncludeBase<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandChannelCycleData, ICommandChannelCycleData>();
                        c.CreateMap<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics, CommandChannelCycleDataMappedSingleCycleKinetics>().IncludeBase<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandChannelCycleData, ICommandChannelCycleData>();
                        #endregion
                    });
                }

                // Returns the cached configuration; the PrepareForNewMapping call above has
                // already run for this read.
                return _toMethodBuilderModelMapperConfiguration;
            }
        }

        /// <summary>
        /// We need a custom mapper for this as AutoMapper will skip all the other setting as soon as it determines, what kind of type the value is.
        /// But we need every setting to retain the complete data in the database.
        /// </summary>
        private static object MapPositionVialVariableValue(object value)
        {
            // Used as the MapFrom source of Value in both directions, so Value is set from this
            // expression rather than by AutoMapper's own member matching.
            if (value is int)
            {
                // An int is unboxed and boxed again, so the result is an int with the same value:
                // a boxed 7 comes back as 7.
                return (int)value;
            }
            
            // A string is returned as itself, and for any other value the failed as-string cast
            // gives null, so ?? returns the input: "A1" gives "A1", 2.5 gives 2.5, and null gives
            // null.
            return value as string ?? value;
        }
    }
}
