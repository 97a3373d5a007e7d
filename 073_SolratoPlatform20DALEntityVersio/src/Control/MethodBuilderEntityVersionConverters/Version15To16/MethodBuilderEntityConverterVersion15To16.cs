/*
 * Converts a version 15 MethodBuilderEntityRoot object graph into its version 16 counterpart with
 * AutoMapper, member by member. A single static IMapper is configured once from a long list of
 * type maps. The list covers the positioning types, the method builder types, the immobilization
 * types, the cycle run list types and the command types, with derived types linked to their base
 * maps. The configuration is validated before the mapper is created, so an incomplete map fails
 * when the class is first used rather than during a conversion. Convert then hands the whole root
 * to that mapper in one call.
 */
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Immobilization;

using V15 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15;
using V16 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version15To16
{ 
    /// <summary>
    /// Stateless apart from the shared static mapper, so any number of instances can be created and
    /// each uses the same configuration.
    /// </summary>
    public sealed class MethodBuilderEntityConverterVersion15To16 : IConverter<V15.MethodBuilderEntityRoot, V16.MethodBuilderEntityRoot>
    {
        /// <summary>
        /// Built once by Create when the type is initialised; an exception thrown there reaches the
        /// first caller as a TypeInitializationException, and the class stays unusable for the rest
        /// of the process.
        /// </summary>
        private static readonly IMapper _mapper = Create();

        /// <summary>
        /// Builds and validates the mapping configuration; the source side of an unqualified type
        /// name resolves through the using directives to a V15 type, while the destination side is
        /// always written with the V16 alias.
        /// </summary>
        private static IMapper Create()
        {
            // Every type reachable from the root needs a map here, because the validation at the
            // end checks each destination member against the registered maps.
            var config = new MapperConfiguration(
                c =>
                {
                    // With this set, a null collection in the V15 graph stays null in the V16
                    // graph instead of becoming an empty collection.
                    c.AllowNullCollections = true;
                    // With this set, null source members are copied as null rather than being
                    // replaced by newly constructed destination objects.
                    c.AllowNullDestinationValues = true;
                   
                    // Entry map used by Convert; its members are filled through the nested maps
                    // registered below.
                    c.CreateMap<V15.MethodBuilderEntityRoot, V16.MethodBuilderEntityRoot>();

                    // Create maps for V15 => V16
                    // Suffix_PositioningEntity
                    c.CreateMap<V15.PositioningEntity.ConcentrationUnit, V16.PositioningEntity.ConcentrationUnit>();
                    // Enum pairs get their own maps so that members typed with these enums have a
                    // registered conversion when the configuration is validated.
                    c.CreateMap<V15.PositioningEntity.PositioningGroupType, V16.PositioningEntity.PositioningGroupType>();
                    c.CreateMap<V15.PositioningEntity.PositioningDirection, V16.PositioningEntity.PositioningDirection>();

                    // VialAffinity is left to whatever the V16 object holds after construction,
                    // and validation no longer reports it as an unmapped member.
                    c.CreateMap<V15.PositioningEntity.PositioningGroup, V16.PositioningEntity.PositioningGroup>()
                        .ForMember(
                            target => target.VialAffinity,
                            option =>
                            {
                                // Ignored members are never read from the source, even when the
                                // V15 type has a member of the same name.
                                option.Ignore();
                            });

                    c.CreateMap<V15.PositioningEntity.FullPlateStrategy, V16.PositioningEntity.FullPlateStrategy>();
                    c.CreateMap<V15.PositioningEntity.PlateDefinition, V16.PositioningEntity.PlateDefinition>();

                    // Three V16 settings get explicit handling: two are ignored and one is given a
                    // fixed value.
                    c.CreateMap<V15.PositioningEntity.PositioningSettings, V16.PositioningEntity.PositioningSettings>()
                        .ForMember(
                            target => target.VialRowDirection,
                            option =>
                            {
                                // VialRowDirection keeps its V16 construction value.
                                option.Ignore();
                            })
                        .ForMember(
                            target => target.PositionSeriesInDifferentRowsOrColumns,
                            option =>
                            {
                                // Every converted PositioningSettings gets true here, whatever the
                                // V15 data held; for example, a V15 settings object with any
                                // values still produces PositionSeriesInDifferentRowsOrColumns ==
                                // true.
                                option.MapFrom(src => true);
                            })
                        .ForMember(
                            target => target.PositioningMode,
                            option =>
                            {
                                // PositioningMode keeps its V16 construction value, like
                                // VialRowDirection above.
                                option.Ignore();
                            });

                    // Open generic map: one registration covers every closed PositioningValue<T>,
                    // mapping V15 PositioningValue<T> to V16 PositioningValue<T> for the same T.
                    c.CreateMap(typeof(V15.PositioningEntity.PositioningValue<>), typeof(V16.PositioningEntity.PositioningValue<>));
                    c.CreateMap<V15.PositioningEntity.PositionRowType, V16.PositioningEntity.PositionRowType>();

                    // Include makes the mapping polymorphic: a member typed PositioningVial that
                    // holds an EmptyPositioningVial at run time becomes a V16
                    // EmptyPositioningVial, not a plain PositioningVial.
                    c.CreateMap<V15.PositioningEntity.PositioningVial, V16.PositioningEntity.PositioningVial>()
                        .Include<V15.PositioningEntity.EmptyPositioningVial, V16.PositioningEntity.EmptyPositioningVial>();

                    // The derived map named in Include must also be registered on its own, which
                    // this line does.
                    c.CreateMap<V15.PositioningEntity.EmptyPositioningVial, V16.PositioningEntity.EmptyPositioningVial>();
                    c.CreateMap<V15.PositioningEntity.PositioningVialVariable, V16.PositioningEntity.PositioningVialVariable>();

                    c.CreateMap<V15.PositioningEntity.Positions.Bottle, V16.PositioningEntity.Positions.Bottle>();
                    c.CreateMap<V15.PositioningEntity.Positions.HotelPosition, V16.PositioningEntity.Positions.HotelPosition>();

                    c.CreateMap<V15.PositioningEntity.Positions.InjectPosition, V16.PositioningEntity.Positions.InjectPosition>();
                    c.CreateMap<V15.PositioningEntity.Positions.VialPosition, V16.PositioningEntity.Positions.VialPosition>();

                    // Suffix_MethodBuilderEntity
                    c.CreateMap<V15.MethodBuilderEntity.AssayStepType, V16.MethodBuilderEntity.AssayStepType>();
                    c.CreateMap<V15.MethodBuilderEntity.RecurrenceType, V16.MethodBuilderEntity.RecurrenceType>();

                    // Steps are dispatched on their run-time type, so immobilization and
                    // temperature steps keep their subtype after conversion.
                    c.CreateMap<V15.MethodBuilderEntity.AssayStep, V16.MethodBuilderEntity.AssayStep>()
                        .Include<AssayStepImmobilization, V16.MethodBuilderEntity.Immobilization.AssayStepImmobilization>()
                        .Include<AssayStepTemperatures, V16.MethodBuilderEntity.AssayStepTemperatures>();

                    c.CreateMap<V15.MethodBuilderEntity.AssayStepCycleRunCollection, V16.MethodBuilderEntity.AssayStepCycleRunCollection>();
                    c.CreateMap<V15.MethodBuilderEntity.AssayStepCollection, V16.MethodBuilderEntity.AssayStepCollection>();
                    c.CreateMap<V15.MethodBuilderEntity.AssayStepTemperatures, V16.MethodBuilderEntity.AssayStepTemperatures>();

                    c.CreateMap<V15.MethodBuilderEntity.InjectionType, V16.MethodBuilderEntity.InjectionType>();

                    c.CreateMap<V15.MethodBuilderEntity.CommandType, V16.MethodBuilderEntity.CommandType>();
                    // Every concrete command type is listed so that a collection typed as
                    // BaseCommand keeps each element's subtype; a runtime type derived from
                    // BaseCommand that is not listed here would be mapped as its nearest included
                    // base.
                    c.CreateMap<V15.MethodBuilderEntity.BaseCommand, V16.MethodBuilderEntity.BaseCommand>()
                        .Include<AbaCommand, V16.MethodBuilderEntity.Commands.AbaCommand>()
                        .Include<AnalyteCommand, V16.MethodBuilderEntity.Commands.AnalyteCommand>()
                        .Include<BaseImmobilizationCommand, V16.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                        .Include<CaptureCommand, V16.MethodBuilderEntity.Commands.CaptureCommand>()
                        .Include<CarryOverCommand, V16.MethodBuilderEntity.Commands.CarryOverCommand>()
                        .Include<DualCommand, V16.MethodBuilderEntity.Commands.DualCommand>()
                        .Include<DualPartACommand, V16.MethodBuilderEntity.Commands.DualPartACommand>()
                        .Include<EnhancementCommand, V16.MethodBuilderEntity.Commands.EnhancementCommand>()
                        .Include<GeneralCommand, V16.MethodBuilderEntity.Commands.GeneralCommand>()
                        .Include<InjectImmobilizationCommand, V16.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
                        .Include<LigandAimForImmobilizationCommand, V16.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand>()
                        .Include<LigandTestInjectCommand, V16.MethodBuilderEntity.Immobilization.LigandTestInjectCommand>()
                        .Include<RegenerationCommand, V16.MethodBuilderEntity.Commands.RegenerationCommand>()
                        .Include<SingleCycleKineticsCommand, V16.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>()
                        .Include<SolventCorrectionClassicCommand, V16.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>()
                        .Include<WaitCommand, V16.MethodBuilderEntity.Commands.WaitCommand>()
                        .Include<WashCommand, V16.MethodBuilderEntity.Commands.WashCommand>()
                        .Include<WashImmobilizationCommand, V16.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();

                    c.CreateMap<V15.MethodBuilderEntity.ChannelSelection, V16.MethodBuilderEntity.ChannelSelection>();
                    c.CreateMap<V15.MethodBuilderEntity.MethodRunInjectionControlType, V16.MethodBuilderEntity.MethodRunInjectionControlType>();

                    // IncludeBase is the derived-side form of Include: it registers this pair
                    // under the interface map at 124, so a member typed as the interface is mapped
                    // to this concrete V16 type and inherits the interface map's member
                    // configuration.
                    c.CreateMap<V15.MethodBuilderEntity.CommandChannelCycleDataMapped, V16.MethodBuilderEntity.CommandChannelCycleDataMapped>()
                        .IncludeBase<ICommandChannelCycleData, V16.MethodBuilderEntity.ICommandChannelCycleData>();

                    c.CreateMap<V15.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics, V16.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics>()
                        .IncludeBase<ICommandChannelCycleData, V16.MethodBuilderEntity.ICommandChannelCycleData>();

                    // Base map for the three cycle data classes that name it through IncludeBase;
                    // the position row maps at 130 to 138 follow the same pattern with
                    // ICommandPositionRow.
                    c.CreateMap<V15.MethodBuilderEntity.ICommandChannelCycleData, V16.MethodBuilderEntity.ICommandChannelCycleData>();

                    c.CreateMap<V15.MethodBuilderEntity.CommandChannelCycleData, V16.MethodBuilderEntity.CommandChannelCycleData>()
                        .IncludeBase<ICommandChannelCycleData, V16.MethodBuilderEntity.ICommandChannelCycleData>();

                    c.CreateMap<V15.MethodBuilderEntity.CommandCycleData, V16.MethodBuilderEntity.CommandCycleData>();
                    c.CreateMap<V15.MethodBuilderEntity.ICommandPositionRow, V16.MethodBuilderEntity.ICommandPositionRow>();

                    c.CreateMap<V15.MethodBuilderEntity.CommandPositionRow, V16.MethodBuilderEntity.CommandPositionRow>()
                        .IncludeBase<ICommandPositionRow, V16.MethodBuilderEntity.ICommandPositionRow>();

                    c.CreateMap<V15.MethodBuilderEntity.CommandPositionRowMapped, V16.MethodBuilderEntity.CommandPositionRowMapped>()
                        .IncludeBase<ICommandPositionRow, V16.MethodBuilderEntity.ICommandPositionRow>();

                    c.CreateMap<V15.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics, V16.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics>()
                        .IncludeBase<ICommandPositionRow, V16.MethodBuilderEntity.ICommandPositionRow>();

                    c.CreateMap<V15.MethodBuilderEntity.ConcentrationUnitSetting, V16.MethodBuilderEntity.ConcentrationUnitSetting>();
                    c.CreateMap<V15.MethodBuilderEntity.ControlTypeSolution, V16.MethodBuilderEntity.ControlTypeSolution>();
                    c.CreateMap<V15.MethodBuilderEntity.CycleDataRow, V16.MethodBuilderEntity.CycleDataRow>();
                    c.CreateMap<V15.MethodBuilderEntity.CycleInstance, V16.MethodBuilderEntity.CycleInstance>();

                    // ImmobilizationCycleTemplate on the source side comes from the V15
                    // Immobilization namespace imported above; the derived map itself is
                    // registered at 164.
                    c.CreateMap<V15.MethodBuilderEntity.CycleTemplate, V16.MethodBuilderEntity.CycleTemplate>()
                        .Include<ImmobilizationCycleTemplate, V16.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();

                    c.CreateMap<V15.MethodBuilderEntity.FlowPathValue, V16.MethodBuilderEntity.FlowPathValue>();
                    c.CreateMap<V15.MethodBuilderEntity.TotalVolumeGridSortOrder, V16.MethodBuilderEntity.TotalVolumeGridSortOrder>();

                    // Immobilization methods keep their subtype through this Include; the derived
                    // map is registered at 165.
                    c.CreateMap<V15.MethodBuilderEntity.Method, V16.MethodBuilderEntity.Method>()
                        .Include<ImmobilizationMethod, V16.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();

                    c.CreateMap<V15.MethodBuilderEntity.Immobilization.ImmobilizationStepType, V16.MethodBuilderEntity.Immobilization.ImmobilizationStepType>();
                    c.CreateMap<V15.MethodBuilderEntity.Immobilization.AssayStepImmobilization, V16.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();
                    
                    // The four immobilization commands are included here as well as under
                    // BaseCommand, so members typed as BaseImmobilizationCommand also dispatch to
                    // the right V16 subtype.
                    c.CreateMap<V15.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, V16.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                        .Include<V15.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, V16.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
                        .Include<V15.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand, V16.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand>()
                        .Include<V15.MethodBuilderEntity.Immobilization.LigandTestInjectCommand, V16.MethodBuilderEntity.Immobilization.LigandTestInjectCommand>()
                        .Include<V15.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, V16.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();

                    // Written with the unqualified source name, which the using directives resolve
                    // to the V15 Immobilization type.
                    c.CreateMap<ImmobilizationCycleTemplate, V16.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();
                    c.CreateMap<V15.MethodBuilderEntity.Immobilization.ImmobilizationMethod, V16.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();
                    c.CreateMap<V15.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, V16.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>();

                    c.CreateMap<V15.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand, V16.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand>();
                    c.CreateMap<V15.MethodBuilderEntity.Immobilization.LigandTestInjectCommand, V16.MethodBuilderEntity.Immobilization.LigandTestInjectCommand>();
                    c.CreateMap<V15.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, V16.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();

                    c.CreateMap<V15.MethodBuilderEntity.CycleRunList.CycleRunListSettings, V16.MethodBuilderEntity.CycleRunList.CycleRunListSettings>();
                    // ColumnDefinition is unqualified on the source side and resolves to the V15
                    // CycleRunList namespace imported above.
                    c.CreateMap<ColumnDefinition, V16.MethodBuilderEntity.CycleRunList.ColumnDefinition>();

                    c.CreateMap<V15.MethodBuilderEntity.Commands.AbaCommand, V16.MethodBuilderEntity.Commands.AbaCommand>();
                    // GeneralCommand is included under AnalyteCommand as well as under
                    // BaseCommand, so members typed as AnalyteCommand also dispatch to it.
                    c.CreateMap<V15.MethodBuilderEntity.Commands.AnalyteCommand, V16.MethodBuilderEntity.Commands.AnalyteCommand>()
                        .Include<V15.MethodBuilderEntity.Commands.GeneralCommand, V16.MethodBuilderEntity.Commands.GeneralCommand>();
                    c.CreateMap<V15.MethodBuilderEntity.Commands.CaptureCommand, V16.MethodBuilderEntity.Commands.CaptureCommand>();
                    c.CreateMap<V15.MethodBuilderEntity.Commands.CarryOverCommand, V16.MethodBuilderEntity.Commands.CarryOverCommand>();
                    c.CreateMap<V15.MethodBuilderEntity.Commands.VariableValueType, V16.MethodBuilderEntity.Commands.VariableValueType>();
                    // CustomVariable likewise resolves to the V15 Commands namespace through the
                    // using directives.
                    c.CreateMap<CustomVariable, V16.MethodBuilderEntity.Commands.CustomVariable>();
                    c.CreateMap<V15.MethodBuilderEntity.Commands.DualCommand, V16.MethodBuilderEntity.Commands.DualCommand>();
                    c.CreateMap<V15.MethodBuilderEntity.Commands.DualPartACommand, V16.MethodBuilderEntity.Commands.DualPartACommand>();
                    c.CreateMap<V15.MethodBuilderEntity.Commands.EnhancementCommand, V16.MethodBuilderEntity.Commands.EnhancementCommand>();
                    c.CreateMap<V15.MethodBuilderEntity.Commands.GeneralCommand, V16.MethodBuilderEntity.Commands.GeneralCommand>();
                    c.CreateMap<V15.MethodBuilderEntity.Commands.RegenerationCommand, V16.MethodBuilderEntity.Commands.RegenerationCommand>();
                    c.CreateMap<V15.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, V16.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>();
                    c.CreateMap<V15.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, V16.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>();
                    c.CreateMap<V15.MethodBuilderEntity.Commands.WaitCommand, V16.MethodBuilderEntity.Commands.WaitCommand>();
                    c.CreateMap<V15.MethodBuilderEntity.Commands.WashCommand, V16.MethodBuilderEntity.Commands.WashCommand>();
                });

            // Throws a configuration exception listing the destination members that neither match
            // a source member nor are configured, so a new V16 member without a mapping or an
            // Ignore stops the mapper from being built.
            config.AssertConfigurationIsValid();
            // The mapper is created only after validation has passed and is stored in the static
            // field for all later conversions.
            return config.CreateMapper();
        }

        /// <summary>
        /// Produces a new V16 graph built from the values of source; with
        /// AllowNullDestinationValues set, a null source yields null.
        /// </summary>
        public V16.MethodBuilderEntityRoot Convert(V15.MethodBuilderEntityRoot source)
        {
            // The run-time type of source selects the root map, and nested objects are converted
            // through the maps registered in Create, including the Include dispatch for derived
            // types.
            var dest = _mapper.Map<V16.MethodBuilderEntityRoot>(source);
            return dest;
        }
    }
}
