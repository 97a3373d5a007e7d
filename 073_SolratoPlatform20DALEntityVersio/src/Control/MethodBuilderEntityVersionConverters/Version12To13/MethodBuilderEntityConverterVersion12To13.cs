/*
 * Converts a version 12 method builder entity graph into the version 13 (current) model by copying
 * it through AutoMapper. The constructor registers one map for each old/current type pair, with a
 * source type from the Version12 namespaces and a destination from the Current namespaces. It
 * checks the whole configuration and keeps the resulting mapper in a read-only field. Convert then
 * hands the old root to that mapper, which walks the graph and uses the registered maps for every
 * nested object and collection. No other state is shared, so one instance can serve repeated
 * conversions once it has been constructed.
 */
using System;
using System.Dynamic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AutoMapper;


namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version12To13
{
    /// <summary>
    /// Holds one configured mapper for the version 12 to 13 step. Each new instance rebuilds and
    /// re-validates the full map configuration, so callers that convert often can keep one
    /// instance.
    /// </summary>
    public class MethodBuilderEntityConverterVersion12To13
    {
        /// <summary>
        /// Set once in the constructor and only read afterwards. All conversions go through this
        /// mapper and the type pairs registered for it.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Builds and validates the configuration before any conversion can run. If a type pair is
        /// missing or a destination member has no source match, the constructor throws, so no
        /// converter instance exists with an incomplete configuration.
        /// </summary>
        public MethodBuilderEntityConverterVersion12To13()
        {
            // Every CreateMap call below goes into this one configuration. Maps are matched by
            // type pair when mapping runs, not by the order they are declared, so their order here
            // does not matter.
            MapperConfiguration mapperConfig = new MapperConfiguration(c =>
            {
                // When a source collection is null, the destination collection is left null rather
                // than replaced with an empty one. This keeps null and empty lists distinct in the
                // converted graph.
                c.AllowNullCollections = true;
                // A null source member produces a null destination member instead of a newly
                // constructed default object. The version 13 graph then has nulls in the same
                // places as the version 12 input.
                c.AllowNullDestinationValues = true;
                // Allows the same source/destination pair to be registered more than once and
                // merges the registrations. The PositioningGroup pair is created both in the
                // Positioning region and again at the end of the Commands region, and this setting
                // lets both calls coexist.
                c.Advanced.AllowAdditiveTypeMapCreation = true;

                // MethodBuilder
                {
                    // Entry map for the whole graph. Root members are copied by matching name, and
                    // nested members are converted through the maps registered below for their
                    // types.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntityRoot, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntityRoot>();

                    #region Immobilization

                    // Includes the immobilization subtype. A member typed as the base Method whose
                    // runtime object is an ImmobilizationMethod becomes a current
                    // ImmobilizationMethod rather than a plain Method.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Method, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Method>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Immobilization.ImmobilizationMethod, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();

                    // The Include above needs this concrete pair to exist. Without it the derived
                    // object has no map to resolve to.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Immobilization.ImmobilizationMethod, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();

                    // Registered on its own so members of this type inside methods map to the
                    // current type instead of failing to resolve.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.ControlTypeSolution, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ControlTypeSolution>();

                    #endregion

                    #region CycleRunList
                    // The settings object and its column definitions are mapped as separate pairs.
                    // This lets collections of ColumnDefinition inside the settings convert
                    // element by element.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.CycleRunList.CycleRunListSettings, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CycleRunList.CycleRunListSettings>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.CycleRunList.ColumnDefinition, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CycleRunList.ColumnDefinition>();
                    #endregion

                    #region Positioning
                    // Open generic map. It is closed automatically for whatever type argument a
                    // PositioningValue member uses, so one registration covers every
                    // PositioningValue of T in the graph.
                    c.CreateMap(typeof(Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity.PositioningValue<>), typeof(Current.Control.MethodBuilderEntityRoot.PositioningEntity.PositioningValue<>));

                    // These positioning pairs cover the plate, group, vial and position objects.
                    // Any of them reachable from the root needs its own pair here, or the
                    // configuration check in the constructor fails.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity.PositioningSettings, Current.Control.MethodBuilderEntityRoot.PositioningEntity.PositioningSettings>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity.PlateDefinition, Current.Control.MethodBuilderEntityRoot.PositioningEntity.PlateDefinition>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity.PositioningGroup, Current.Control.MethodBuilderEntityRoot.PositioningEntity.PositioningGroup>();
                    // EmptyPositioningVial is included so that vials held in PositioningVial-typed
                    // members keep their empty subtype after conversion. The next line registers
                    // the derived pair that this Include points to.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity.PositioningVial, Current.Control.MethodBuilderEntityRoot.PositioningEntity.PositioningVial>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity.EmptyPositioningVial, Current.Control.MethodBuilderEntityRoot.PositioningEntity.EmptyPositioningVial>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity.EmptyPositioningVial, Current.Control.MethodBuilderEntityRoot.PositioningEntity.EmptyPositioningVial>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity.PositioningVialVariable, Current.Control.MethodBuilderEntityRoot.PositioningEntity.PositioningVialVariable>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity.Positions.HotelPosition, Current.Control.MethodBuilderEntityRoot.PositioningEntity.Positions.HotelPosition>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity.Positions.InjectPosition, Current.Control.MethodBuilderEntityRoot.PositioningEntity.Positions.InjectPosition>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity.Positions.VialPosition, Current.Control.MethodBuilderEntityRoot.PositioningEntity.Positions.VialPosition>();
                    // A method builder type declared in the Positioning region. It is mapped by
                    // member name like the others.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.ChannelSelection, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ChannelSelection>();
                    #endregion

                    #region Assay Steps
                    // Assay steps follow the same base/derived pattern as methods. An
                    // AssayStepImmobilization stored as an AssayStep keeps its subtype.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.AssayStep, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.AssayStep>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Immobilization.AssayStepImmobilization, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Immobilization.AssayStepImmobilization, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();
                    // The collection type is mapped as its own pair. Its members are converted
                    // through the AssayStep map and the Include on it.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.AssayStepCollection, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.AssayStepCollection>();
                    #endregion

                    #region Cycle Template Library
                    // Cycle templates keep their immobilization subtype in the same way. The
                    // concrete pair is registered on the next numbered line.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.CycleTemplate, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CycleTemplate>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();

                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();
                    #endregion

                    #region Commands

                    // *** BaseCommand ***
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.BaseCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.BaseCommand>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.AbaCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.AbaCommand>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.AnalyteCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.AnalyteCommand>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.CaptureCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.CaptureCommand>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.CarryOverCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.CarryOverCommand>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.EnhancementCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.EnhancementCommand>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.RegenerationCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.RegenerationCommand>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.WaitCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.WaitCommand>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.WashCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.WashCommand>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.DualCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.DualCommand>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.DualPartACommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.DualPartACommand>();

                    // A second level of the command hierarchy. BaseCommand includes
                    // BaseImmobilizationCommand, and this map includes the inject and wash
                    // variants, so an immobilization command held as a BaseCommand resolves down
                    // to its concrete type.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();
                    // Concrete targets for the two Includes above. Each Include requires a
                    // matching CreateMap for its pair.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();

                    // Concrete pairs for each subtype listed on the BaseCommand map. Every derived
                    // pair named in an Include must also be created, or mapping a command of that
                    // runtime type has no map to use.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.AbaCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.AbaCommand>();
                    // AnalyteCommand is both a subtype of BaseCommand and a base for
                    // GeneralCommand. This Include lets a GeneralCommand reached through an
                    // AnalyteCommand-typed member map to the current GeneralCommand.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.AnalyteCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.AnalyteCommand>()
                        .Include<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.GeneralCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.GeneralCommand>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.CaptureCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.CaptureCommand>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.CarryOverCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.CarryOverCommand>();
                    // CustomVariable is not part of the command inheritance chain. It is mapped on
                    // its own so command members of this type convert.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.CustomVariable, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.CustomVariable>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.EnhancementCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.EnhancementCommand>();
                    // Required by the GeneralCommand Include on the AnalyteCommand map.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.GeneralCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.GeneralCommand>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.RegenerationCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.RegenerationCommand>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.WaitCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.WaitCommand>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.WashCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.WashCommand>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.DualCommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.DualCommand>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands.DualPartACommand, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.DualPartACommand>();
                    // Repeats the PositioningGroup pair from the Positioning region. The additive
                    // setting merges the two registrations rather than treating the repeat as a
                    // conflict.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity.PositioningGroup, Current.Control.MethodBuilderEntityRoot.PositioningEntity.PositioningGroup>();
                    #endregion

                    #region CCR
                    // Maps for the cycle run data, from the step level down to individual cycle
                    // rows and command data.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.AssayStepCycleRunCollection, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.AssayStepCycleRunCollection>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.CycleInstance, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CycleInstance>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.CycleDataRow, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CycleDataRow>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.CommandCycleData, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandCycleData>();
                    // Interface-to-interface map. MemberList.None turns off the unmapped-member
                    // check for this pair, so the configuration check does not fail on interface
                    // members. The map exists so the concrete row types can attach to it.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.ICommandPositionRow, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandPositionRow>(MemberList.None);
                    // IncludeBase ties this concrete pair to the interface pair. A member typed as
                    // ICommandPositionRow whose runtime object is a CommandPositionRow is then
                    // created as the current CommandPositionRow, and any configuration on the
                    // interface map is inherited.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.CommandPositionRow, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandPositionRow>()
                        .IncludeBase<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.ICommandPositionRow, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandPositionRow>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.CommandPositionRowMapped, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandPositionRowMapped>()
                        .IncludeBase<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.ICommandPositionRow, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandPositionRow>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics>()
                        .IncludeBase<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.ICommandPositionRow, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandPositionRow>();
                    // Same interface pattern as the position rows, here for channel cycle data.
                    // Validation is switched off only for the interface pair, while the three
                    // concrete pairs below are still checked in full.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.ICommandChannelCycleData, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandChannelCycleData>(MemberList.None);
                    // Each concrete channel cycle data type links back to the interface map.
                    // Values stored behind ICommandChannelCycleData then keep their concrete type
                    // after conversion.
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.CommandChannelCycleData, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandChannelCycleData>()
                        .IncludeBase<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.ICommandChannelCycleData, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandChannelCycleData>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics>()
                        .IncludeBase<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.ICommandChannelCycleData, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandChannelCycleData>();
                    c.CreateMap<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.CommandChannelCycleDataMapped, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandChannelCycleDataMapped>()
                        .IncludeBase<Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.ICommandChannelCycleData, Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandChannelCycleData>();
                    #endregion
                }
            });

            // Runs before the mapper is created and throws if any checked destination member has
            // no source. A change to either version's model therefore surfaces when the converter
            // is constructed, not partway through converting a stored entity.
            mapperConfig.AssertConfigurationIsValid();

            // The configuration is complete and validated at this point. The mapper created from
            // it is stored for every later Convert call.
            _mapper = mapperConfig.CreateMapper();
        }

        /// <summary>
        /// Public entry point. It takes a version 12 root and returns a newly built version 13
        /// root, delegating all the work to the private mapping method.
        /// </summary>
        public Current.Control.MethodBuilderEntityRoot.MethodBuilderEntityRoot Convert(Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return this.MapLibraryRootVer12ToVer13(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Performs the single mapping call for the whole graph. The destination type is given
        /// explicitly, and the source's runtime type selects the root map registered in the
        /// constructor.
        /// </summary>
        private Current.Control.MethodBuilderEntityRoot.MethodBuilderEntityRoot MapLibraryRootVer12ToVer13(
            Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntityRoot sourceRoot)
        {
            // One Map call converts the entire graph. Nested objects, collections and polymorphic
            // members are resolved through the Include and IncludeBase relations configured above.
            return this._mapper.Map
                <Current.Control.MethodBuilderEntityRoot.MethodBuilderEntityRoot>(sourceRoot);
        }
    }
}
