/*
 * Converts a version 8 method builder entity graph into its version 9 counterpart using one
 * AutoMapper mapper, built once when the class is first used and shared by every instance. Most
 * types are copied member by member between same-named classes, and Include/IncludeBase chains
 * keep each derived command, vial, step, template and row type intact. Three values are adjusted
 * along the way: a null MixSolution on inject immobilization commands becomes an empty string,
 * three plate type names are replaced, and each CommandCycleData copies the Injection row's
 * contact time and flow rate onto its FlankingInjection row. Convert is the only public entry
 * point.
 */
using System;
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity.Positions;
using MethodBuilderEntityVersion = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version8To9
{
    /// <summary>
    /// Implements the version 8 to version 9 step of the IConverter chain; it holds no per-instance
    /// state, so any number of instances share the single static mapper.
    /// </summary>
    public sealed class MethodBuilderEntityConverterVersion8To9 : IConverter<MethodBuilderEntityVersion.Version8.MethodBuilderEntityRoot, MethodBuilderEntityVersion.Version9.MethodBuilderEntityRoot>
    {

        /// <summary>
        /// Built by the static initializer before first use, so the configuration is validated
        /// once; if validation throws, the failure surfaces as a TypeInitializationException on any
        /// later use of this class.
        /// </summary>
        private static readonly IMapper _mapper = Create();

        #region Create AutoMapper
        private static IMapper Create()
        {
            // Every type pair reachable from the root must be registered here, because AutoMapper
            // resolves nested members and collection elements through these maps and validation
            // rejects destination members it cannot fill.
            var config = new MapperConfiguration(c =>
            {
                c.AllowNullCollections = true;                              // allow null collections mapped to null collections
                c.AllowNullDestinationValues = true;                        // allow null simple data types mapped to null
                // Lets a map for the same type pair be declared more than once, with later
                // declarations adding to the first; PositioningGroup is registered twice below and
                // is accepted because of this setting.
                c.Advanced.AllowAdditiveTypeMapCreation = true;

                // Only the root pair is declared here; its members are filled by name through the
                // nested maps that follow.
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntityRoot, MethodBuilderEntityVersion.Version9.MethodBuilderEntityRoot>();

                #region MethodBuilderEntity

                // The Include makes a Method whose runtime type is ImmobilizationMethod map to the
                // version 9 ImmobilizationMethod rather than being cut down to the base Method.
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Method, Method>()
                    .Include<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization.ImmobilizationMethod, MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();
                // The derived pair needs its own map so the Include above has a target
                // configuration to resolve.
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization.ImmobilizationMethod, MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();

                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.ControlTypeSolution, ControlTypeSolution>();

                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.CycleRunList.CycleRunListSettings, CycleRunListSettings>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.CycleRunList.ColumnDefinition, ColumnDefinition>();

                c.CreateMap<MethodBuilderEntityVersion.Version8.PositioningEntity.PositioningSettings, PositioningSettings>();
                // PlateType goes through GetUpdatedPlateTypeName instead of a plain copy, so
                // renamed plate types arrive under their version 9 names while all other members
                // map by name.
                c.CreateMap<MethodBuilderEntityVersion.Version8.PositioningEntity.PlateDefinition, PlateDefinition>()
                    .ForMember(target => target.PlateType, opt => opt.MapFrom(src => GetUpdatedPlateTypeName(src)));

                c.CreateMap<MethodBuilderEntityVersion.Version8.PositioningEntity.PositioningGroup, PositioningGroup>();
                // Keeps EmptyPositioningVial instances as EmptyPositioningVial when they sit in a
                // PositioningVial-typed member or collection.
                c.CreateMap<MethodBuilderEntityVersion.Version8.PositioningEntity.PositioningVial, PositioningVial>()
                    .Include<MethodBuilderEntityVersion.Version8.PositioningEntity.EmptyPositioningVial, EmptyPositioningVial>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.PositioningEntity.EmptyPositioningVial, EmptyPositioningVial>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.PositioningEntity.PositioningVialVariable, PositioningVialVariable>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.PositioningEntity.Positions.HotelPosition, HotelPosition>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.PositioningEntity.Positions.InjectPosition, InjectPosition>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.PositioningEntity.Positions.VialPosition, VialPosition>();

                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.ChannelSelection, ChannelSelection>();

                // Same polymorphic pattern as Method: immobilization steps keep their derived
                // type.
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.AssayStep, AssayStep>()
                    .Include<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization.AssayStepImmobilization, MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization.AssayStepImmobilization, MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.AssayStepCollection, AssayStepCollection>();

                // Same pattern again for cycle templates, so immobilization templates are not
                // flattened to CycleTemplate.
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.CycleTemplate, CycleTemplate>()
                    .Include<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate, MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate, MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();

                #region Commands
                // Lists a concrete map for each command type that can appear behind a BaseCommand
                // reference, so a mixed command collection comes out with the matching version 9
                // type for each element. GeneralCommand is reached through the AnalyteCommand
                // map's own Include instead of being listed here.
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.BaseCommand, BaseCommand>()
                    .Include<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                    .Include<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.AbaCommand, AbaCommand>()
                    .Include<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.AnalyteCommand, AnalyteCommand>()
                    .Include<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.CaptureCommand, CaptureCommand>()
                    .Include<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.CarryOverCommand, CarryOverCommand>()
                    .Include<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.EnhancementCommand, EnhancementCommand>()
                    .Include<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.RegenerationCommand, RegenerationCommand>()
                    .Include<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, SingleCycleKineticsCommand>()
                    .Include<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, SolventCorrectionClassicCommand>()
                    .Include<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.WaitCommand, WaitCommand>()
                    .Include<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.WashCommand, WashCommand>()
                    .Include<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.DualCommand, DualCommand>()
                    .Include<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.DualPartACommand, DualPartACommand>();

                // Second polymorphic level: a BaseImmobilizationCommand is dispatched further to
                // its inject or wash variant.
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                    .Include<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
                    .Include<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();
                // A null MixSolution in the source becomes an empty string in the target; any
                // non-null value is copied unchanged.
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
                    .ForMember(target => target.MixSolution, opt => opt.MapFrom(src => GetMixSolutionName(src.MixSolution)));
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();

                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.AbaCommand, AbaCommand>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.AnalyteCommand, AnalyteCommand>()
                    .Include<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.GeneralCommand, GeneralCommand>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.CaptureCommand, CaptureCommand>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.CarryOverCommand, CarryOverCommand>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.CustomVariable, CustomVariable>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.EnhancementCommand, EnhancementCommand>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.GeneralCommand, GeneralCommand>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.RegenerationCommand, RegenerationCommand>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, SingleCycleKineticsCommand>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, SolventCorrectionClassicCommand>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.WaitCommand, WaitCommand>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.WashCommand, WashCommand>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.DualCommand, DualCommand>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands.DualPartACommand, DualPartACommand>();

                c.CreateMap<MethodBuilderEntityVersion.Version8.PositioningEntity.PositioningGroup, PositioningGroup>();

                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.AssayStepCycleRunCollection, AssayStepCycleRunCollection>();

                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.CycleInstance, CycleInstance>();

                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.CycleDataRow, CycleDataRow>();

                // AfterMap runs once all members, including PositionRows, have been mapped, so
                // UpdateCommandPositionRows works on the finished version 9 row objects rather
                // than the source rows.
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.CommandCycleData, CommandCycleData>()
                    .AfterMap((source, target) =>
                    {
                        UpdateCommandPositionRows(target);
                    });

                // Base map for the row interface; the three concrete row maps below attach to it
                // through IncludeBase, so rows held as ICommandPositionRow map to the matching
                // concrete version 9 row type.
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.ICommandPositionRow, ICommandPositionRow>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.CommandPositionRow, CommandPositionRow>().IncludeBase<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.ICommandPositionRow, ICommandPositionRow>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.CommandPositionRowMapped, CommandPositionRowMapped>().IncludeBase<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.ICommandPositionRow, ICommandPositionRow>();
                // Same interface-plus-IncludeBase arrangement for channel cycle data, covering the
                // plain, mapped and single cycle kinetics variants.
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.ICommandChannelCycleData, ICommandChannelCycleData>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics, CommandPositionRowMappedSingleCycleKinetics>().IncludeBase<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.ICommandPositionRow, ICommandPositionRow>();

                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.CommandChannelCycleData, CommandChannelCycleData>().IncludeBase<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.ICommandChannelCycleData, ICommandChannelCycleData>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics, CommandChannelCycleDataMappedSingleCycleKinetics>().IncludeBase<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.ICommandChannelCycleData, ICommandChannelCycleData>();
                c.CreateMap<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.CommandChannelCycleDataMapped, CommandChannelCycleDataMapped>().IncludeBase<MethodBuilderEntityVersion.Version8.MethodBuilderEntity.ICommandChannelCycleData, ICommandChannelCycleData>();

                #endregion Commands
                #endregion MethodBuilderEntity
            });
            // Throws if any destination member in any registered map has no source or custom
            // mapping, so an added version 9 property must be mapped or configured here before the
            // class can load.
            config.AssertConfigurationIsValid();
            return config.CreateMapper();
        }

        /// <summary>
        /// Used only by the InjectImmobilizationCommand map; for example null gives an empty string
        /// and a non-null value such as "A" is returned as is.
        /// </summary>
        private static string GetMixSolutionName(string srcMixSolution)
        {
            return srcMixSolution ?? String.Empty;
        }

        /// <summary>
        /// Compares the whole name ordinally and ignores case, so "96 WELL 280 µl" also becomes "96
        /// well 250 µl"; names that differ in any other way, including extra spaces, pass through
        /// unchanged. Each replacement is a string returned as object for MapFrom. PlateType is
        /// dereferenced directly, so a plate with a null PlateType makes mapping fail with an
        /// exception.
        /// </summary>
        private static object GetUpdatedPlateTypeName(MethodBuilderEntityVersion.Version8.PositioningEntity.PlateDefinition plate)
        {
            if (plate.PlateType.Equals("384 well 120 µl", StringComparison.OrdinalIgnoreCase))
            {
                return "384 well 110 µl";
            }
            if (plate.PlateType.Equals("384 deep-well 225 µl", StringComparison.OrdinalIgnoreCase))
            {
                return "384 deep-well 200 µl";
            }
            if (plate.PlateType.Equals("96 well 280 µl", StringComparison.OrdinalIgnoreCase))
            {
                return "96 well 250 µl";
            }
            return plate.PlateType;
        }

        /// <summary>
        /// Scans the mapped rows, keeping the last FlankingInjection row and the last Injection row
        /// seen, since a later match overwrites an earlier one. When both exist, the flanking row
        /// takes the injection row's ContactTime and FlowRate; for example a flanking row with
        /// contact time 30 and an injection row with contact time 60 and flow rate 10 leave the
        /// flanking row at 60 and 10. A null row list, or a list missing either row type, leaves
        /// everything unchanged.
        /// </summary>
        private static void UpdateCommandPositionRows(MethodBuilderEntityVersion.Version9.MethodBuilderEntity.CommandCycleData target)
        {
            if (target.PositionRows != null)
            {
                CommandPositionRow cpr1 = null;
                CommandPositionRow cpr2 = null;

                foreach (var pr in target.PositionRows)
                {
                    // Rows whose runtime type is not CommandPositionRow yield null from the as
                    // cast and are skipped, so only those rows can be matched or changed.
                    var cpr = pr as CommandPositionRow;
                    if (cpr != null)
                    {
                        if (cpr.PositionRowType == MethodBuilderEntityVersion.Version9.PositioningEntity.PositionRowType.FlankingInjection)
                        {
                            cpr1 = cpr;
                        }
                        if (cpr.PositionRowType == MethodBuilderEntityVersion.Version9.PositioningEntity.PositionRowType.Injection)
                        {
                            cpr2 = cpr;
                        }
                    }
                }

                if (cpr1 != null && cpr2 != null)
                {
                    cpr1.ContactTime = cpr2.ContactTime;
                    cpr1.FlowRate = cpr2.FlowRate;
                }
            }
        }

        #endregion Create AutoMapper

        /// <summary>
        /// Takes no further steps of its own; the full graph is produced by the static mapper in a
        /// single call.
        /// </summary>
        public MethodBuilderEntityVersion.Version9.MethodBuilderEntityRoot Convert(MethodBuilderEntityVersion.Version8.MethodBuilderEntityRoot source)
        {
            return MapLibraryRootVer7ToVer8(source);
        }

        #region Convert Methodbuilder
        /// <summary>
        /// Maps the whole root, with every nested object built by the registered maps and the
        /// AfterMap hooks firing as each CommandCycleData is completed.
        /// </summary>
        private static MethodBuilderEntityVersion.Version9.MethodBuilderEntityRoot MapLibraryRootVer7ToVer8(MethodBuilderEntityVersion.Version8.MethodBuilderEntityRoot sourceRoot)
        {
            return _mapper.Map<MethodBuilderEntityVersion.Version9.MethodBuilderEntityRoot>(sourceRoot);
        }
        #endregion Convert Methodbuilder
    }


}
