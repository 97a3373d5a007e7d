/*
 * Converts a version 23 method builder entity graph into the current version 24 shape by running
 * it through one AutoMapper configuration that pairs each listed old type with its new
 * counterpart. Create builds and validates that configuration once, and the result becomes the
 * static mapper that Convert uses. Two after-map hooks then adjust the newly mapped objects. After
 * each command's cycle data is mapped, FixFaultyMixFraction copies the inject row's mix fraction
 * onto all position rows of inject-and-elute and single cycle kinetics commands. After each
 * immobilization assay step is mapped, UpdateAssayStepImmobilization reshapes the ligand test
 * inject command, either folding a following surface wash into its child commands or adding a
 * default one; neither hook reads the old source objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AutoMapper;

using Solrato.Platform20.DAL.Entity.Version.Conversion.Common;

using Old = Solrato.Platform20.DAL.Entity.Version.Old.Control;
using New = Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version23To24
{
    /// <summary>
    /// Holds no state apart from the shared static mapper, so any number of instances give the same
    /// results; Convert is the only instance member.
    /// </summary>
    public sealed class MethodBuilderEntityConverterVersion23To24 : IConverter<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntityRoot, New::MethodBuilderEntityRoot>
    {
        /// <summary>
        /// Built once, when the type is first used, and shared by every Convert call. If Create
        /// throws, for example from the validity assertion, the error surfaces as a
        /// TypeInitializationException and the type stays unusable for the rest of the process.
        /// </summary>
        private static readonly IMapper _mapper = Create();

        /// <summary>
        /// Each call builds and validates a fresh configuration and returns a new, independent
        /// mapper; only the instance held in the static field is used by Convert.
        /// </summary>
        public static IMapper Create()
        {
            MapperConfiguration config = new MapperConfiguration(c =>
            {
                // A null collection in the source stays null in the destination instead of
                // becoming an empty collection, so the hooks below can meet null PositionRows or
                // ChildCommands and test for them.
                c.AllowNullCollections = true;
                // Null source members map to null destination members instead of being replaced
                // with newly constructed objects.
                c.AllowNullDestinationValues = true;

                // Convert only requests this root pair; every other pair here is reached as the
                // mapper walks the root's members, so each nested type pair needs its own map in
                // this list.
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntityRoot, New::MethodBuilderEntityRoot>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.PositioningEntity.ConcentrationUnit, New::PositioningEntity.ConcentrationUnit>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.PositioningEntity.PositioningGroupType, New::PositioningEntity.PositioningGroupType>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.PositioningEntity.PositioningDirection, New::PositioningEntity.PositioningDirection>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.PositioningEntity.VialAffinity, New::PositioningEntity.VialAffinity>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.PositioningEntity.PositioningGroup, New::PositioningEntity.PositioningGroup>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.PositioningEntity.FullPlateStrategy, New::PositioningEntity.FullPlateStrategy>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.PositioningEntity.PositioningVialRowDirection, New::PositioningEntity.PositioningVialRowDirection>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.PositioningEntity.PositioningMode, New::PositioningEntity.PositioningMode>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.PositioningEntity.PlateDefinition, New::PositioningEntity.PlateDefinition>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.PositioningEntity.PositioningSettings, New::PositioningEntity.PositioningSettings>();
                // Open generic map: one registration covers PositioningValue<T> for every type
                // argument, closed on demand at map time.
                c.CreateMap(typeof(Old::MethodBuilderEntityVersion.Version23.PositioningEntity.PositioningValue<>), typeof(New::PositioningEntity.PositioningValue<>));
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.PositioningEntity.PositionRowType, New::PositioningEntity.PositionRowType>();

                // Include makes members typed as PositioningVial dispatch on the runtime type, so
                // an EmptyPositioningVial stays an EmptyPositioningVial instead of being rebuilt
                // as the base type.
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.PositioningEntity.PositioningVial, New::PositioningEntity.PositioningVial>()
                    .Include<Old::MethodBuilderEntityVersion.Version23.PositioningEntity.EmptyPositioningVial, New::PositioningEntity.EmptyPositioningVial>();
                // The derived pair named in the Include above still needs its own map; Include
                // only points to it.
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.PositioningEntity.EmptyPositioningVial, New::PositioningEntity.EmptyPositioningVial>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.PositioningEntity.PositioningVialVariable, New::PositioningEntity.PositioningVialVariable>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.PositioningEntity.Positions.Bottle, New::PositioningEntity.Positions.Bottle>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.PositioningEntity.Positions.HotelPosition, New::PositioningEntity.Positions.HotelPosition>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.PositioningEntity.Positions.InjectPosition, New::PositioningEntity.Positions.InjectPosition>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.PositioningEntity.Positions.VialPosition, New::PositioningEntity.Positions.VialPosition>();

                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.AssayStepType, New::MethodBuilderEntity.AssayStepType>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.RecurrenceType, New::MethodBuilderEntity.RecurrenceType>();
                // Without these Includes, steps held in an AssayStep-typed member would be rebuilt
                // as plain AssayStep objects and lose their immobilization or temperature members.
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.AssayStep, New::MethodBuilderEntity.AssayStep>()
                    .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.AssayStepImmobilization, New::MethodBuilderEntity.Immobilization.AssayStepImmobilization>()
                    .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.AssayStepTemperatures, New::MethodBuilderEntity.AssayStepTemperatures>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.AssayStepCycleRunCollection, New::MethodBuilderEntity.AssayStepCycleRunCollection>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.AssayStepCollection, New::MethodBuilderEntity.AssayStepCollection>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.AssayStepTemperatures, New::MethodBuilderEntity.AssayStepTemperatures>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.InjectionType, New::MethodBuilderEntity.InjectionType>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.CommandType, New::MethodBuilderEntity.CommandType>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.InjectionPart, New::MethodBuilderEntity.InjectionPart>();

                // Each concrete command pair is listed here so command lists typed as BaseCommand
                // keep each command's runtime type; a new command class needs both an Include here
                // and its own CreateMap further down.
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.BaseCommand, New::MethodBuilderEntity.BaseCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.AbaCommand, New::MethodBuilderEntity.Commands.AbaCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.AnalyteCommand, New::MethodBuilderEntity.Commands.AnalyteCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, New::MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.CaptureCommand, New::MethodBuilderEntity.Commands.CaptureCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.CarryOverCommand, New::MethodBuilderEntity.Commands.CarryOverCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.DualCommand, New::MethodBuilderEntity.Commands.DualCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.DualPartCommand, New::MethodBuilderEntity.Commands.DualPartCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.EjectTrayCommand, New::MethodBuilderEntity.Commands.EjectTrayCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.EnhancementCommand, New::MethodBuilderEntity.Commands.EnhancementCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.GeneralCommand, New::MethodBuilderEntity.Commands.GeneralCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.InjectAndEluteCommand, New::MethodBuilderEntity.Commands.InjectAndEluteCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, New::MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand, New::MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.LigandTestInjectCommand, New::MethodBuilderEntity.Immobilization.LigandTestInjectCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.PolyCommand, New::MethodBuilderEntity.Commands.PolyCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.PolyPartCommand, New::MethodBuilderEntity.Commands.PolyPartCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.RegenerationCommand, New::MethodBuilderEntity.Commands.RegenerationCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, New::MethodBuilderEntity.Commands.SingleCycleKineticsCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, New::MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.WaitCommand, New::MethodBuilderEntity.Commands.WaitCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.WashCommand, New::MethodBuilderEntity.Commands.WashCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, New::MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.ChannelSelection, New::MethodBuilderEntity.ChannelSelection>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.MethodRunInjectionControlType, New::MethodBuilderEntity.MethodRunInjectionControlType>();
                // IncludeBase pulls in whatever configuration the interface-level map carries, so
                // settings put on the ICommandChannelCycleData map apply to each concrete channel
                // data type.
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.CommandChannelCycleDataMapped, New::MethodBuilderEntity.CommandChannelCycleDataMapped>()
                .IncludeBase<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.ICommandChannelCycleData, New::MethodBuilderEntity.ICommandChannelCycleData>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics, New::MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics>()
                .IncludeBase<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.ICommandChannelCycleData, New::MethodBuilderEntity.ICommandChannelCycleData>();
                // Base map for the three channel data IncludeBase registrations.
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.ICommandChannelCycleData, New::MethodBuilderEntity.ICommandChannelCycleData>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.CommandChannelCycleData, New::MethodBuilderEntity.CommandChannelCycleData>()
                .IncludeBase<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.ICommandChannelCycleData, New::MethodBuilderEntity.ICommandChannelCycleData>();
                // AfterMap runs once the CommandCycleData members, including Command and
                // PositionRows, have been mapped, so FixFaultyMixFraction works on new-version
                // objects and enum values.
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.CommandCycleData, New::MethodBuilderEntity.CommandCycleData>().AfterMap(FixFaultyMixFraction);
                // Base map for the three position row IncludeBase registrations below.
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.ICommandPositionRow, New::MethodBuilderEntity.ICommandPositionRow>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.CommandPositionRow, New::MethodBuilderEntity.CommandPositionRow>()
                .IncludeBase<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.ICommandPositionRow, New::MethodBuilderEntity.ICommandPositionRow>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.CommandPositionRowMapped, New::MethodBuilderEntity.CommandPositionRowMapped>()
                .IncludeBase<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.ICommandPositionRow, New::MethodBuilderEntity.ICommandPositionRow>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics, New::MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics>()
                .IncludeBase<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.ICommandPositionRow, New::MethodBuilderEntity.ICommandPositionRow>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.ConcentrationUnitSetting, New::MethodBuilderEntity.ConcentrationUnitSetting>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.ControlTypeSolution, New::MethodBuilderEntity.ControlTypeSolution>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.CycleDataRow, New::MethodBuilderEntity.CycleDataRow>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.CycleInstance, New::MethodBuilderEntity.CycleInstance>();
                // Include routes ImmobilizationCycleTemplate objects held as CycleTemplate to the
                // derived map, so they keep their type.
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.CycleTemplate, New::MethodBuilderEntity.CycleTemplate>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate, New::MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.FlowPathValue, New::MethodBuilderEntity.FlowPathValue>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.TotalVolumeGridSortOrder, New::MethodBuilderEntity.TotalVolumeGridSortOrder>();
                // Same dispatch as for cycle templates: an ImmobilizationMethod held as Method
                // goes to its own map.
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Method, New::MethodBuilderEntity.Method>()
                    .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.ImmobilizationMethod, New::MethodBuilderEntity.Immobilization.ImmobilizationMethod>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.PlateLayoutVariableSettings, New::MethodBuilderEntity.PlateLayoutVariableSettings>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.PlateLayoutCustomVariableSetting, New::MethodBuilderEntity.PlateLayoutCustomVariableSetting>();

                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.ImmobilizationStepType, New::MethodBuilderEntity.Immobilization.ImmobilizationStepType>();
                // Runs after the whole step, including its CycleTemplate and CycleRunCollection,
                // has been mapped, because the hook moves commands and cycle data across both.
                // Steps held as AssayStep reach this map through the Include on the AssayStep map,
                // so the hook runs for them too.
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.AssayStepImmobilization, New::MethodBuilderEntity.Immobilization.AssayStepImmobilization>()
                    .AfterMap(UpdateImmobilizationLigandTestInject);
                // Second dispatch point: members typed as BaseImmobilizationCommand also need to
                // resolve to the concrete immobilization command maps.
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, New::MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, New::MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand, New::MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.LigandTestInjectCommand, New::MethodBuilderEntity.Immobilization.LigandTestInjectCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, New::MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate, New::MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.ImmobilizationMethod, New::MethodBuilderEntity.Immobilization.ImmobilizationMethod>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, New::MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand, New::MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand>();
                // Ignored so the mapper leaves it at its default; UpdateAssayStepImmobilization
                // sets it afterwards, but only on the first ligand test inject command of each
                // step, so any later ones keep the default.
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.LigandTestInjectCommand, New::MethodBuilderEntity.Immobilization.LigandTestInjectCommand>()
                .ForMember(target => target.UseSurfaceWash, option => { option.Ignore(); });
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, New::MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();

                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.CycleRunList.CycleRunListSettings, New::MethodBuilderEntity.CycleRunList.CycleRunListSettings>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.CycleRunList.ColumnDefinition, New::MethodBuilderEntity.CycleRunList.ColumnDefinition>();

                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.AbaCommand, New::MethodBuilderEntity.Commands.AbaCommand>();
                // An object mapped through the AnalyteCommand map whose runtime type is
                // GeneralCommand is handed on to the GeneralCommand map.
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.AnalyteCommand, New::MethodBuilderEntity.Commands.AnalyteCommand>()
                .Include<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.GeneralCommand, New::MethodBuilderEntity.Commands.GeneralCommand>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.CaptureCommand, New::MethodBuilderEntity.Commands.CaptureCommand>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.CarryOverCommand, New::MethodBuilderEntity.Commands.CarryOverCommand>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.VariableValueType, New::MethodBuilderEntity.Commands.VariableValueType>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.CustomVariable, New::MethodBuilderEntity.Commands.CustomVariable>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.DualCommand, New::MethodBuilderEntity.Commands.DualCommand>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.DualPartCommand, New::MethodBuilderEntity.Commands.DualPartCommand>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.EjectTrayCommand, New::MethodBuilderEntity.Commands.EjectTrayCommand>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.EnhancementCommand, New::MethodBuilderEntity.Commands.EnhancementCommand>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.GeneralCommand, New::MethodBuilderEntity.Commands.GeneralCommand>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.InjectAndEluteCommand, New::MethodBuilderEntity.Commands.InjectAndEluteCommand>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.PolyCommand, New::MethodBuilderEntity.Commands.PolyCommand>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.PolyPartCommand, New::MethodBuilderEntity.Commands.PolyPartCommand>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.RegenerationCommand, New::MethodBuilderEntity.Commands.RegenerationCommand>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, New::MethodBuilderEntity.Commands.SingleCycleKineticsCommand>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, New::MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.WaitCommand, New::MethodBuilderEntity.Commands.WaitCommand>();
                c.CreateMap<Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands.WashCommand, New::MethodBuilderEntity.Commands.WashCommand>();
            });
            // Throws at build time if any destination member has neither a matching source member
            // nor explicit configuration, so a member added to a new type makes Create fail until
            // it is mapped or ignored here.
            config.AssertConfigurationIsValid();
            return config.CreateMapper();
        }

        /// <summary>
        /// Changes only the new cycle data; the old object is not read. Commands of other types,
        /// and cycle data without a command or without position rows, pass through untouched.
        /// </summary>
        private static void FixFaultyMixFraction(Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.CommandCycleData old, New::MethodBuilderEntity.CommandCycleData data)
        {
            // An empty row list is skipped as well, since there is no inject row to copy a value
            // from.
            if (data?.PositionRows == null || data?.Command == null || data.PositionRows.Count <= 0)
            {
                return;
            }

            // Only these two command types are adjusted; the switch has no default, so all others
            // fall through unchanged.
            switch (data.Command.CommandType)
            {
                case New::MethodBuilderEntity.CommandType.InjectAndElute:
                case New::MethodBuilderEntity.CommandType.SingleCycleKinetics:
                    // OfType keeps only CommandPositionRow instances and drops other
                    // ICommandPositionRow kinds; ToList copies references, so the writes below
                    // change the rows inside data.PositionRows.
                    var rows = data.PositionRows.OfType<New::MethodBuilderEntity.CommandPositionRow>().ToList();
                    int? mixFraction = GetMixFractionFromInjectionRow(rows);
                    // When no inject row yields a value, every row keeps the MixFraction it was
                    // mapped with.
                    if (!mixFraction.HasValue)
                    {
                        return;
                    }

                    // Example: rows R1, R2 and R3 have MixFraction 0, 40 and 10, and only R2 is an
                    // inject position row; mixFraction is 40, and all three rows end up with 40.
                    for (int i = 0; i < rows.Count; i++)
                    {
                        rows[i].MixFraction = mixFraction.Value;
                    }

                    break;
            }
        }

        /// <summary>
        /// Scans in list order and returns the MixFraction of the first inject position row; later
        /// inject rows are ignored, and an empty list or a list with no inject row gives null.
        /// </summary>
        private static int? GetMixFractionFromInjectionRow(List<New::MethodBuilderEntity.CommandPositionRow> rows)
        {
            for (int i = 0; i < rows.Count; i++)
            {
                New::MethodBuilderEntity.CommandPositionRow row = rows[i];
                if (row.PositionRowType == New::PositioningEntity.PositionRowType.InjectPosition)
                {
                    return row.MixFraction;
                }
            }

            return null;
        }

        /// <summary>
        /// The AfterMap callback shape supplies both source and destination; only the destination
        /// is used.
        /// </summary>
        private static void UpdateImmobilizationLigandTestInject(Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization.AssayStepImmobilization oldAssayStepImmobilization, New::MethodBuilderEntity.Immobilization.AssayStepImmobilization newAssayStepImmobilization)
        {
            UpdateAssayStepImmobilization(newAssayStepImmobilization);
        }

        /// <summary>
        /// Works on the first command of type LigandTestInject in the template. If a surface wash
        /// inject directly follows it, that wash becomes the test inject's child command and its
        /// cycle data moves under the test inject's cycle data; otherwise a default child wash and
        /// an empty child cycle data are added. CycleTemplate, its CommandList and
        /// CycleRunCollection are dereferenced without checks, so a null there throws
        /// NullReferenceException.
        /// </summary>
        private static void UpdateAssayStepImmobilization(Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.AssayStepImmobilization newAssayStepImmobilization)
        {
            // Matches on the CommandType value, not the class; the class is checked separately
            // below.
            var ligandTestInject = newAssayStepImmobilization.CycleTemplate.CommandList.FirstOrDefault(x => x.CommandType == Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandType.LigandTestInject);
            if (ligandTestInject == null)
            {
                return;
            }

            // A command that reports LigandTestInject but is some other class is left alone, and
            // the step is not changed at all.
            if (!(ligandTestInject is Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.LigandTestInjectCommand ligandTestInjectCommand))
            {
                return;
            }

            // IndexOf finds the same entry that FirstOrDefault returned, so index + 1 is the
            // command right after it; when the test inject is last, ElementAtOrDefault returns
            // null and the wash branch is skipped.
            int index = newAssayStepImmobilization.CycleTemplate.CommandList.IndexOf(ligandTestInject);
            var nextCommand = newAssayStepImmobilization.CycleTemplate.CommandList.ElementAtOrDefault(index + 1);

            // Both conditions must hold: the next command is an InjectImmobilizationCommand and
            // its Comment equals "Surface wash" exactly (ordinal, case-sensitive). Example:
            // [LigandTestInject, Inject "Surface wash", Wash] takes this branch;
            // [LigandTestInject, Inject "surface wash"] does not.
            if (nextCommand is Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand washCommand && nextCommand.Comment == "Surface wash")
            {
                ligandTestInjectCommand.UseSurfaceWash = true;

                // May be null; the new child is then only built and referenced by cycle data,
                // never added to a child list.
                var commandList = ligandTestInjectCommand.ChildCommands;

                // Copies the wash's settings into a child command of type
                // LigandTestInjectSurfaceWashCommand with CommandType Inject; UniqueId and
                // PositioningGroup carry over, while custom variables start as a new empty list
                // instead of the wash's own.
                var ligandTestInjectSurfaceWashCommand1 = new Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.LigandTestInjectSurfaceWashCommand
                {
                    Name = washCommand.Name,
                    UseSurfaceWash = true,
                    BaselineReportPoint = washCommand.BaselineReportPoint,
                    CommandType = Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandType.Inject,
                    ContactTime = washCommand.ContactTime,
                    FlowRate = washCommand.FlowRate,
                    SolutionName = washCommand.SolutionName,
                    CustomVariables = new List<Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands.CustomVariable>(),
                    PositioningGroup = washCommand.PositioningGroup,
                    UniqueId = washCommand.UniqueId
                };
                commandList?.Add(ligandTestInjectSurfaceWashCommand1);

                // Two lookups over all cycle instances, matching commands with ==: the first
                // yields the CommandCycleDataList that contains a wash entry, the second yields
                // the first wash entry itself. Both scan in the same order, so the entry found
                // second lies in the list found first, and they are used together below to remove
                // it.
                var cycleDataForWashCommand1 = newAssayStepImmobilization.CycleRunCollection.CycleInstanceList.Select(x => x.CycleDataRow.CommandCycleDataList).FirstOrDefault(y => y.Any(c => c.Command == washCommand));
                var cycleDataForWashCommand2 = newAssayStepImmobilization.CycleRunCollection.CycleInstanceList.SelectMany(x => x.CycleDataRow.CommandCycleDataList).FirstOrDefault(y => y.Command == washCommand);

                // New cycle data for the child command, with an empty child list and empty
                // position rows, to be filled from the wash's cycle data.
                var commandCycleData1 = new Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandCycleData
                {
                    ChildCommandCycleDataList = new List<Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandCycleData>(), Command = ligandTestInjectSurfaceWashCommand1, PositionRows = new List<Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandPositionRow>()
                };
                // If no cycle data refers to the wash, the child command is still added above but
                // gets no cycle data here.
                if (cycleDataForWashCommand2 != null)
                {
                    // Each channel entry of the wash's rows is repointed at the new child command
                    // so that the rows stay consistent once they hang under it; channel entries of
                    // other types keep their Command.
                    foreach (var row in cycleDataForWashCommand2.PositionRows)
                    {
                        var positionRow = row as Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandPositionRow;
                        if (positionRow != null)
                        {
                            foreach (var channel in positionRow.Channels)
                            {
                                var commandChannelCycleData = channel as Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandChannelCycleData;
                                if (commandChannelCycleData != null)
                                {
                                    commandChannelCycleData.Command = ligandTestInjectSurfaceWashCommand1;
                                }
                            }
                        }
                    }

                    // The wash's position rows move to the new child cycle data. The lookup of the
                    // ligand test inject's cycle data below uses First, so it throws
                    // InvalidOperationException if no cycle data refers to the ligand test inject.
                    commandCycleData1.PositionRows.AddRange(cycleDataForWashCommand2.PositionRows);
                    // Attaches the new cycle data as a child of the first cycle data that refers
                    // to the ligand test inject, matching the command's move into ChildCommands.
                    newAssayStepImmobilization.CycleRunCollection.CycleInstanceList.SelectMany(x => x.CycleDataRow.CommandCycleDataList).First(y => y.Command == ligandTestInjectCommand).ChildCommandCycleDataList.Add(commandCycleData1);
                    // Removes the wash entry from its original list; only this first match moves,
                    // and entries for the wash in later cycle instances stay where they are.
                    cycleDataForWashCommand1?.Remove(cycleDataForWashCommand2);
                }

                // The wash leaves the top-level command list whether or not it had cycle data, so
                // from here on the template holds it only as the child copy built above.
                newAssayStepImmobilization.CycleTemplate.CommandList.Remove(washCommand);
                return;
            }

            // No surface wash directly follows, so the flag is cleared and, if ChildCommands
            // exists, a default child wash is added with the fixed name, solution, contact time
            // and flow rate given below.
            ligandTestInjectCommand.UseSurfaceWash = false;
            var commandList1 = ligandTestInjectCommand.ChildCommands;
            if (commandList1 != null)
            {
                var ligandTestInjectSurfaceWashCommand = new Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.LigandTestInjectSurfaceWashCommand
                {
                    Name = "NaOH", UseSurfaceWash = false, BaselineReportPoint = true, CommandType = Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandType.Inject, ContactTime = 60, FlowRate = 30, SolutionName = "50 mM NaOH"
                };
                commandList1.Add(ligandTestInjectSurfaceWashCommand);
            }

            // Unlike the wash branch, a missing cycle data entry is tolerated here: FirstOrDefault
            // gives null and nothing is attached.
            var cycleDataForLigandTestInject = newAssayStepImmobilization.CycleRunCollection.CycleInstanceList.SelectMany(x => x.CycleDataRow.CommandCycleDataList).FirstOrDefault(y => y.Command == ligandTestInjectCommand);
            // Command is the first entry of ChildCommands, which is the default wash just added
            // when the list started empty; when ChildCommands is null, Command is null.
            // PositionRows start empty because there is no wash row data to move.
            var commandCycleData = new Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandCycleData
            {
                ChildCommandCycleDataList = new List<Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.CommandCycleData>(), Command = ligandTestInjectCommand.ChildCommands?[0], PositionRows = new List<Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.ICommandPositionRow>()
            };
            if (cycleDataForLigandTestInject != null)
            {
                cycleDataForLigandTestInject.ChildCommandCycleDataList.Add(commandCycleData);
            }
        }

        /// <summary>
        /// Maps the whole version 23 graph in one call through the shared mapper; the after-map
        /// hooks run during this call, so the returned root already carries the mix fraction and
        /// ligand test inject adjustments.
        /// </summary>
        public New::MethodBuilderEntityRoot Convert(Old::MethodBuilderEntityVersion.Version23.MethodBuilderEntityRoot source)
        {
            New::MethodBuilderEntityRoot mapped = _mapper.Map<New::MethodBuilderEntityRoot>(source);
            return mapped;
        }
    }
}
