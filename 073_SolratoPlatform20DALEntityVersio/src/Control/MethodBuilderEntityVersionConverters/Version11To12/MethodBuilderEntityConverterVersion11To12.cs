/*
 * Converts a version-11 method builder entity graph into the version-12 shape by copying it member
 * by member through an AutoMapper mapper. The constructor registers one map per
 * version-11/version-12 type pair and links base maps to derived ones so that polymorphic members
 * keep their runtime type. It then checks that every version-12 member is covered and keeps the
 * resulting mapper. Convert hands the whole root to that mapper in one call, and the mapper walks
 * the nested objects using the registered pairs. The only member given an explicit rule is the
 * Method's TotalVolumeGridSortOrder, which receives a fixed value.
 */
using AutoMapper;
using Root11 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11;
using Entity11 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity;
using Commands11 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.Commands;
using Immobilization11 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.Immobilization;
using CycleRunList11 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.CycleRunList;
using Positioning11 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.PositioningEntity;
using Positions11 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.PositioningEntity.Positions;
using Root12 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12;
using Entity12 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity;
using Commands12 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands;
using Immobilization12 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Immobilization;
using CycleRunList12 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.CycleRunList;
using Positioning12 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity;
using Positions12 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version11To12
{
    /// <summary>
    /// Holds one validated mapper for its lifetime; each new instance rebuilds and revalidates the
    /// full configuration, so reusing an instance avoids repeating that work.
    /// </summary>
    public class MethodBuilderEntityConverterVersion11To12
    {
        /// <summary>
        /// Assigned once in the constructor and only read afterwards; every conversion goes through
        /// it.
        /// </summary>
        private readonly IMapper _mapper;
        public MethodBuilderEntityConverterVersion11To12()
        {
            var config = new MapperConfiguration(c =>
            {
                //see: http://automapper.org/articles/2014/07/07/My-Mapper-is-getting-slow/
                c.AllowNullCollections = true;
                // Together with AllowNullCollections above, a null collection or null member in
                // version 11 stays null in version 12 rather than becoming an empty collection or
                // a default-constructed object, so code reading the result must still handle
                // nulls.
                c.AllowNullDestinationValues = true;
                // Lets a type pair be registered more than once, with later registrations adding
                // to the existing map rather than throwing; the PositioningGroup pair appears
                // twice below and relies on this.
                c.Advanced.AllowAdditiveTypeMapCreation = true;

                //base types
                c.CreateMap<Root11.MethodBuilderEntityRoot, Root12.MethodBuilderEntityRoot>();
                // TotalVolumeGridSortOrder has no counterpart in version 11, so it is set to
                // Solution, its first value, explicitly; without this ForMember the configuration check above would
                // reject the map.
                c.CreateMap<Entity11.Method, Entity12.Method>()
                 .ForMember(target => target.TotalVolumeGridSortOrder, opt => opt.MapFrom(src => Entity12.TotalVolumeGridSortOrder.Solution))
                 .Include<Immobilization11.ImmobilizationMethod, Immobilization12.ImmobilizationMethod>();
                // Required by the Include on the Method map: a Method-typed member holding an
                // ImmobilizationMethod is routed here, and this map inherits the
                // TotalVolumeGridSortOrder rule from that base map.
                c.CreateMap<Immobilization11.ImmobilizationMethod, Immobilization12.ImmobilizationMethod>();
                c.CreateMap<Entity11.ControlTypeSolution, Entity12.ControlTypeSolution>();
                c.CreateMap<CycleRunList11.CycleRunListSettings, CycleRunList12.CycleRunListSettings>();
                c.CreateMap<CycleRunList11.ColumnDefinition, CycleRunList12.ColumnDefinition>();
                // Open generic map: one registration covers PositioningValue<T> for every T,
                // closed with the actual type argument at run time, so a version-11
                // PositioningValue<X> becomes a version-12 PositioningValue<X>.
                c.CreateMap(typeof(Positioning11.PositioningValue<>), typeof(Positioning12.PositioningValue<>));
                c.CreateMap<Positioning11.PositioningSettings, Positioning12.PositioningSettings>();
                c.CreateMap<Positioning11.PlateDefinition, Positioning12.PlateDefinition>();
                c.CreateMap<Positioning11.PositioningGroup, Positioning12.PositioningGroup>();
                // Include makes a PositioningVial-typed member that actually holds an
                // EmptyPositioningVial map to the version-12 EmptyPositioningVial rather than to a
                // plain PositioningVial, so the subtype survives the conversion.
                c.CreateMap<Positioning11.PositioningVial, Positioning12.PositioningVial>()
                 .Include<Positioning11.EmptyPositioningVial, Positioning12.EmptyPositioningVial>();
                c.CreateMap<Positioning11.EmptyPositioningVial, Positioning12.EmptyPositioningVial>();
                c.CreateMap<Positioning11.PositioningVialVariable, Positioning12.PositioningVialVariable>();
                c.CreateMap<Positions11.HotelPosition, Positions12.HotelPosition>();
                c.CreateMap<Positions11.InjectPosition, Positions12.InjectPosition>();
                c.CreateMap<Positions11.VialPosition, Positions12.VialPosition>();
                c.CreateMap<Entity11.ChannelSelection, Entity12.ChannelSelection>();
                // Same base-to-derived pattern as for vials: immobilization assay steps and,
                // below, immobilization cycle templates keep their subtype when held in base-typed
                // members.
                c.CreateMap<Entity11.AssayStep, Entity12.AssayStep>()
                 .Include<Immobilization11.AssayStepImmobilization, Immobilization12.AssayStepImmobilization>();
                c.CreateMap<Immobilization11.AssayStepImmobilization, Immobilization12.AssayStepImmobilization>();
                c.CreateMap<Entity11.AssayStepCollection, Entity12.AssayStepCollection>();
                c.CreateMap<Entity11.CycleTemplate, Entity12.CycleTemplate>()
                 .Include<Immobilization11.ImmobilizationCycleTemplate, Immobilization12.ImmobilizationCycleTemplate>();
                c.CreateMap<Immobilization11.ImmobilizationCycleTemplate, Immobilization12.ImmobilizationCycleTemplate>();
                // Lists the command subtypes under the base map so items in a BaseCommand-typed
                // member map to their own version-12 command class; a subtype not reached through
                // these Include chains would not be mapped to its own class.
                c.CreateMap<Entity11.BaseCommand, Entity12.BaseCommand>()
                 .Include<Immobilization11.BaseImmobilizationCommand, Immobilization12.BaseImmobilizationCommand>()
                 .Include<Commands11.AbaCommand, Commands12.AbaCommand>()
                 .Include<Commands11.AnalyteCommand, Commands12.AnalyteCommand>()
                 .Include<Commands11.CaptureCommand, Commands12.CaptureCommand>()
                 .Include<Commands11.CarryOverCommand, Commands12.CarryOverCommand>()
                 .Include<Commands11.EnhancementCommand, Commands12.EnhancementCommand>()
                 .Include<Commands11.RegenerationCommand, Commands12.RegenerationCommand>()
                 .Include<Commands11.SingleCycleKineticsCommand, Commands12.SingleCycleKineticsCommand>()
                 .Include<Commands11.SolventCorrectionClassicCommand, Commands12.SolventCorrectionClassicCommand>()
                 .Include<Commands11.WaitCommand, Commands12.WaitCommand>()
                 .Include<Commands11.WashCommand, Commands12.WashCommand>()
                 .Include<Commands11.DualCommand, Commands12.DualCommand>()
                 .Include<Commands11.DualPartACommand, Commands12.DualPartACommand>();
                // Second level of the command chain: a BaseCommand holding an inject or wash
                // immobilization command reaches this map first and then the concrete map for its
                // type.
                c.CreateMap<Immobilization11.BaseImmobilizationCommand, Immobilization12.BaseImmobilizationCommand>()
                 .Include<Immobilization11.InjectImmobilizationCommand, Immobilization12.InjectImmobilizationCommand>()
                 .Include<Immobilization11.WashImmobilizationCommand, Immobilization12.WashImmobilizationCommand>();
                c.CreateMap<Immobilization11.InjectImmobilizationCommand, Immobilization12.InjectImmobilizationCommand>();
                c.CreateMap<Immobilization11.WashImmobilizationCommand, Immobilization12.WashImmobilizationCommand>();
                c.CreateMap<Commands11.AbaCommand, Commands12.AbaCommand>();
                // GeneralCommand is included under AnalyteCommand rather than directly under
                // BaseCommand, so its subtype mapping depends on this intermediate map.
                c.CreateMap<Commands11.AnalyteCommand, Commands12.AnalyteCommand>()
                 .Include<Commands11.GeneralCommand, Commands12.GeneralCommand>();
                c.CreateMap<Commands11.CaptureCommand, Commands12.CaptureCommand>();
                c.CreateMap<Commands11.CarryOverCommand, Commands12.CarryOverCommand>();
                c.CreateMap<Commands11.CustomVariable, Commands12.CustomVariable>();
                c.CreateMap<Commands11.EnhancementCommand, Commands12.EnhancementCommand>();
                c.CreateMap<Commands11.GeneralCommand, Commands12.GeneralCommand>();
                c.CreateMap<Commands11.RegenerationCommand, Commands12.RegenerationCommand>();
                c.CreateMap<Commands11.SingleCycleKineticsCommand, Commands12.SingleCycleKineticsCommand>();
                c.CreateMap<Commands11.SolventCorrectionClassicCommand, Commands12.SolventCorrectionClassicCommand>();
                c.CreateMap<Commands11.WaitCommand, Commands12.WaitCommand>();
                c.CreateMap<Commands11.WashCommand, Commands12.WashCommand>();
                c.CreateMap<Commands11.DualCommand, Commands12.DualCommand>();
                c.CreateMap<Commands11.DualPartACommand, Commands12.DualPartACommand>();
                // Repeats the PositioningGroup registration from above; with additive creation
                // enabled this adds to that map instead of throwing.
                c.CreateMap<Positioning11.PositioningGroup, Positioning12.PositioningGroup>();
                c.CreateMap<Entity11.AssayStepCycleRunCollection, Entity12.AssayStepCycleRunCollection>();
                c.CreateMap<Entity11.CycleInstance, Entity12.CycleInstance>();
                c.CreateMap<Entity11.CycleDataRow, Entity12.CycleDataRow>();
                c.CreateMap<Entity11.CommandCycleData, Entity12.CommandCycleData>();
                // Interface-to-interface map that serves as the shared base for the concrete
                // position row maps below; IncludeBase on each of them attaches the concrete pair
                // to this one, so a member typed as ICommandPositionRow maps to the matching
                // concrete version-12 row.
                c.CreateMap<Entity11.ICommandPositionRow, Entity12.ICommandPositionRow>();
                c.CreateMap<Entity11.CommandPositionRow, Entity12.CommandPositionRow>()
                 .IncludeBase<Entity11.ICommandPositionRow, Entity12.ICommandPositionRow>();
                c.CreateMap<Entity11.CommandPositionRowMapped, Entity12.CommandPositionRowMapped>()
                 .IncludeBase<Entity11.ICommandPositionRow, Entity12.ICommandPositionRow>();
                // Same arrangement for channel cycle data: the three concrete maps that follow
                // attach themselves to this interface map with IncludeBase.
                c.CreateMap<Entity11.ICommandChannelCycleData, Entity12.ICommandChannelCycleData>();
                c.CreateMap<Entity11.CommandPositionRowMappedSingleCycleKinetics, Entity12.CommandPositionRowMappedSingleCycleKinetics>()
                 .IncludeBase<Entity11.ICommandPositionRow, Entity12.ICommandPositionRow>();
                c.CreateMap<Entity11.CommandChannelCycleData, Entity12.CommandChannelCycleData>()
                 .IncludeBase<Entity11.ICommandChannelCycleData, Entity12.ICommandChannelCycleData>();
                c.CreateMap<Entity11.CommandChannelCycleDataMappedSingleCycleKinetics, Entity12.CommandChannelCycleDataMappedSingleCycleKinetics>()
                 .IncludeBase<Entity11.ICommandChannelCycleData, Entity12.ICommandChannelCycleData>();
                c.CreateMap<Entity11.CommandChannelCycleDataMapped, Entity12.CommandChannelCycleDataMapped>()
                 .IncludeBase<Entity11.ICommandChannelCycleData, Entity12.ICommandChannelCycleData>();
            });
            // Throws during construction if any version-12 member has no matching source member or
            // explicit rule. A newly added version-12 property therefore fails here instead of
            // silently keeping its default during conversion.
            config.AssertConfigurationIsValid();
            // Reached only after validation succeeds, so _mapper is never built from a
            // configuration that failed the check.
            _mapper = config.CreateMapper();
        }
        /// <summary>
        /// Public entry point; the version-11 input is only read, and a new version-12 graph is
        /// returned.
        /// </summary>
        public Root12.MethodBuilderEntityRoot Convert(Root11.MethodBuilderEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return MapLibraryRootVer11ToVer12(sourceVersionEvaluationEntityRoot);
        }
        private Root12.MethodBuilderEntityRoot MapLibraryRootVer11ToVer12(Root11.MethodBuilderEntityRoot sourceRoot)
        {
            // The generic overload takes the source type from the argument at run time and builds
            // a new version-12 root, resolving each nested member through the pairs registered in
            // the constructor.
            return _mapper.Map<Root12.MethodBuilderEntityRoot>(sourceRoot);
        }
    }
}
