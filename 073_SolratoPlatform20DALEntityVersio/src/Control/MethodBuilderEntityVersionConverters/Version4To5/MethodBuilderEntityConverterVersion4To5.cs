/*
 * Converts a version 4 method builder entity tree into a version 5 tree using one AutoMapper
 * configuration, built and validated once in the constructor. Most types map one-to-one between
 * same-named classes in the two namespaces, and Include/IncludeBase chains let members typed as a
 * base class or interface map to the matching derived version 5 type. Where the versions differ,
 * the maps set GxP lock flags to fixed values, skip new members with no source, and start child
 * lists empty. Two AfterMap hooks then rebuild data: control solution lists become
 * ControlTypeSolutions, and position rows are reshaped for Aba and single cycle kinetics commands.
 * Convert is the entry point, and it returns a newly mapped root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using VerOld = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4;
using VerNew = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version4To5 {

    /// <summary>
    /// Each new instance builds and validates the full mapper configuration, so one instance can be
    /// reused for many conversions.
    /// </summary>
    public class MethodBuilderEntityConverterVersion4To5 {

        /// <summary>
        /// Set once in the constructor. Only MapLibraryRootVer4ToVer5 reads it.
        /// </summary>
        private readonly IMapper _mapper;

        public MethodBuilderEntityConverterVersion4To5() {
            MapperConfiguration configMapper = new MapperConfiguration(cfg => {
                // With these two settings, null source collections and null source members stay
                // null in the target. AutoMapper would otherwise turn null collections into empty
                // ones.
                cfg.AllowNullCollections = true;
                cfg.AllowNullDestinationValues = true;
                // PositioningGroup is registered both here and further down. This setting merges
                // the second registration into the first instead of rejecting the duplicate pair.
                cfg.Advanced.AllowAdditiveTypeMapCreation = true;
                cfg.CreateMap<VerOld.MethodBuilderEntityRoot, VerNew.MethodBuilderEntityRoot>();

                // IsGxPLockedChannels is always false after conversion. ControlTypeSolutions is
                // ignored here because UpdateControlTypeSolutions fills it after the other members
                // are mapped. The Include makes an ImmobilizationMethod source held in a
                // Method-typed member become a version 5 ImmobilizationMethod.
                cfg.CreateMap<VerOld.MethodBuilderEntity.Method, VerNew.MethodBuilderEntity.Method>()
                    .ForMember(target => target.IsGxPLockedChannels, opt => opt.MapFrom(src => false))
                    .ForMember(target => target.ControlTypeSolutions, opt => opt.Ignore())
                    .AfterMap((source, target) => UpdateControlTypeSolutions(source, target))
                    .Include<VerOld.MethodBuilderEntity.Immobilization.ImmobilizationMethod, VerNew.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();

                cfg.CreateMap<VerOld.MethodBuilderEntity.Immobilization.ImmobilizationMethod, VerNew.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();

                cfg.CreateMap<VerOld.MethodBuilderEntity.CycleRunList.CycleRunListSettings, VerNew.MethodBuilderEntity.CycleRunList.CycleRunListSettings>();
                cfg.CreateMap<VerOld.MethodBuilderEntity.CycleRunList.ColumnDefinition, VerNew.MethodBuilderEntity.CycleRunList.ColumnDefinition>();
                cfg.CreateMap<VerOld.PositioningEntity.PositioningSettings, VerNew.PositioningEntity.PositioningSettings>();
                cfg.CreateMap<VerOld.PositioningEntity.PlateDefinition, VerNew.PositioningEntity.PlateDefinition>();
                cfg.CreateMap<VerOld.PositioningEntity.PositioningGroup, VerNew.PositioningEntity.PositioningGroup>();
                cfg.CreateMap<VerOld.PositioningEntity.PositioningVial, VerNew.PositioningEntity.PositioningVial>();
                cfg.CreateMap<VerOld.PositioningEntity.EmptyPositioningVial, VerNew.PositioningEntity.EmptyPositioningVial>();
                cfg.CreateMap<VerOld.PositioningEntity.PositioningVialVariable, VerNew.PositioningEntity.PositioningVialVariable>();
                cfg.CreateMap<VerOld.PositioningEntity.Positions.HotelPosition, VerNew.PositioningEntity.Positions.HotelPosition>();
                cfg.CreateMap<VerOld.PositioningEntity.Positions.InjectPosition, VerNew.PositioningEntity.Positions.InjectPosition>();
                cfg.CreateMap<VerOld.PositioningEntity.Positions.VialPosition, VerNew.PositioningEntity.Positions.VialPosition>();

                cfg.CreateMap<VerOld.MethodBuilderEntity.ChannelSelection, VerNew.MethodBuilderEntity.ChannelSelection>();

                // Plain assay steps get IsGxPLocked false.
                cfg.CreateMap<VerOld.MethodBuilderEntity.AssayStep, VerNew.MethodBuilderEntity.AssayStep>()
                    .ForMember(target => target.IsGxPLocked, opt => opt.MapFrom(src => false))
                    .Include<VerOld.MethodBuilderEntity.Immobilization.AssayStepImmobilization, VerNew.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();

                // The derived map's own setting overrides the one it inherits, so an
                // AssayStepImmobilization ends up with IsGxPLocked true while a plain AssayStep
                // gets false.
                cfg.CreateMap<VerOld.MethodBuilderEntity.Immobilization.AssayStepImmobilization, VerNew.MethodBuilderEntity.Immobilization.AssayStepImmobilization>()
                    .ForMember(target => target.IsGxPLocked, opt => opt.MapFrom(src => true));

                cfg.CreateMap<VerOld.MethodBuilderEntity.AssayStepCollection, VerNew.MethodBuilderEntity.AssayStepCollection>();

                cfg.CreateMap<VerOld.MethodBuilderEntity.CycleTemplate, VerNew.MethodBuilderEntity.CycleTemplate>()
                    .Include<VerOld.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate, VerNew.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();

                cfg.CreateMap<VerOld.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate, VerNew.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();

                // Because derived maps inherit this member setting through Include, every
                // converted command gets a new, empty ChildCommands list, whatever its runtime
                // type and whatever the source holds. The Include list picks the target type from
                // the source's runtime type.
                cfg.CreateMap<VerOld.MethodBuilderEntity.BaseCommand, VerNew.MethodBuilderEntity.BaseCommand>()
                    .ForMember(dest => dest.ChildCommands, opts => opts.MapFrom(src => new List<VerNew.MethodBuilderEntity.BaseCommand>()))
                    .Include<VerOld.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, VerNew.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                    .Include<VerOld.MethodBuilderEntity.Commands.AbaCommand, VerNew.MethodBuilderEntity.Commands.AbaCommand>()
                    .Include<VerOld.MethodBuilderEntity.Commands.AnalyteCommand, VerNew.MethodBuilderEntity.Commands.AnalyteCommand>()
                    .Include<VerOld.MethodBuilderEntity.Commands.CaptureCommand, VerNew.MethodBuilderEntity.Commands.CaptureCommand>()
                    .Include<VerOld.MethodBuilderEntity.Commands.CarryOverCommand, VerNew.MethodBuilderEntity.Commands.CarryOverCommand>()
                    .Include<VerOld.MethodBuilderEntity.Commands.EnhancementCommand, VerNew.MethodBuilderEntity.Commands.EnhancementCommand>()
                    .Include<VerOld.MethodBuilderEntity.Commands.RegenerationCommand, VerNew.MethodBuilderEntity.Commands.RegenerationCommand>()
                    .Include<VerOld.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, VerNew.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>()
                    .Include<VerOld.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, VerNew.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>()
                    .Include<VerOld.MethodBuilderEntity.Commands.WaitCommand, VerNew.MethodBuilderEntity.Commands.WaitCommand>()
                    .Include<VerOld.MethodBuilderEntity.Commands.WashCommand, VerNew.MethodBuilderEntity.Commands.WashCommand>();

                // This is a middle level of the command hierarchy. The two immobilization commands
                // reach it through BaseCommand's Include, then resolve here to their own types.
                cfg.CreateMap<VerOld.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, VerNew.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
                    .Include<VerOld.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, VerNew.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
                    .Include<VerOld.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, VerNew.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();

                cfg.CreateMap<VerOld.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, VerNew.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>();
                cfg.CreateMap<VerOld.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, VerNew.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();

                // Concentration and MolecularWeight have no version 4 source, so they are ignored.
                // This keeps AssertConfigurationIsValid from failing, and the target members keep
                // whatever value the new object is created with.
                cfg.CreateMap<VerOld.MethodBuilderEntity.Commands.AbaCommand, VerNew.MethodBuilderEntity.Commands.AbaCommand>()
                    .ForMember(target => target.Concentration, opt => opt.Ignore())
                    .ForMember(target => target.MolecularWeight, opt => opt.Ignore());

                // GeneralCommand is included under AnalyteCommand, so it inherits these two
                // ignored members as well as its own one-to-one map.
                cfg.CreateMap<VerOld.MethodBuilderEntity.Commands.AnalyteCommand, VerNew.MethodBuilderEntity.Commands.AnalyteCommand>()
                    .Include<VerOld.MethodBuilderEntity.Commands.GeneralCommand, VerNew.MethodBuilderEntity.Commands.GeneralCommand>()
                    .ForMember(target => target.Concentration, opt => opt.Ignore())
                    .ForMember(target => target.MolecularWeight, opt => opt.Ignore());

                cfg.CreateMap<VerOld.MethodBuilderEntity.Commands.CaptureCommand, VerNew.MethodBuilderEntity.Commands.CaptureCommand>()
                    .ForMember(target => target.Concentration, opt => opt.Ignore())
                    .ForMember(target => target.MolecularWeight, opt => opt.Ignore());

                cfg.CreateMap<VerOld.MethodBuilderEntity.Commands.CarryOverCommand, VerNew.MethodBuilderEntity.Commands.CarryOverCommand>();
                cfg.CreateMap<VerOld.MethodBuilderEntity.Commands.CustomVariable, VerNew.MethodBuilderEntity.Commands.CustomVariable>();

                cfg.CreateMap<VerOld.MethodBuilderEntity.Commands.EnhancementCommand, VerNew.MethodBuilderEntity.Commands.EnhancementCommand>()
                    .ForMember(target => target.Concentration, opt => opt.Ignore())
                    .ForMember(target => target.MolecularWeight, opt => opt.Ignore());

                cfg.CreateMap<VerOld.MethodBuilderEntity.Commands.GeneralCommand, VerNew.MethodBuilderEntity.Commands.GeneralCommand>();
                cfg.CreateMap<VerOld.MethodBuilderEntity.Commands.RegenerationCommand, VerNew.MethodBuilderEntity.Commands.RegenerationCommand>();

                // Only MolecularWeight is ignored here, unlike the other concentration-bearing
                // commands.
                cfg.CreateMap<VerOld.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, VerNew.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>()
                    .ForMember(target => target.MolecularWeight, opt => opt.Ignore());

                cfg.CreateMap<VerOld.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, VerNew.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>();
                cfg.CreateMap<VerOld.MethodBuilderEntity.Commands.WaitCommand, VerNew.MethodBuilderEntity.Commands.WaitCommand>();
                cfg.CreateMap<VerOld.MethodBuilderEntity.Commands.WashCommand, VerNew.MethodBuilderEntity.Commands.WashCommand>();

                // This repeats the PositioningGroup pair from earlier. The additive setting merges
                // it into the existing map.
                cfg.CreateMap<VerOld.PositioningEntity.PositioningGroup, VerNew.PositioningEntity.PositioningGroup>();
                cfg.CreateMap<VerOld.MethodBuilderEntity.AssayStepCycleRunCollection, VerNew.MethodBuilderEntity.AssayStepCycleRunCollection>();

                cfg.CreateMap<VerOld.MethodBuilderEntity.CycleInstance, VerNew.MethodBuilderEntity.CycleInstance>();
                cfg.CreateMap<VerOld.MethodBuilderEntity.CycleDataRow, VerNew.MethodBuilderEntity.CycleDataRow>();
                // Child cycle data always starts as an empty list. The AfterMap runs only after
                // Command and PositionRows hold version 5 objects, which UpdateCommandPositionRows
                // relies on for its type checks.
                cfg.CreateMap<VerOld.MethodBuilderEntity.CommandCycleData, VerNew.MethodBuilderEntity.CommandCycleData>()
                    .ForMember(dest => dest.ChildCommandCycleDataList, opts => opts.MapFrom(src => new List<VerNew.MethodBuilderEntity.CommandCycleData>()))
                    .AfterMap((source, target) => UpdateCommandPositionRows(target));

                cfg.CreateMap<VerOld.MethodBuilderEntity.ICommandPositionRow, VerNew.MethodBuilderEntity.ICommandPositionRow>();
                // IncludeBase ties each concrete row and channel data class to its interface map.
                // Interface-typed collections then keep their concrete element types in the
                // target.
                cfg.CreateMap<VerOld.MethodBuilderEntity.CommandPositionRow, VerNew.MethodBuilderEntity.CommandPositionRow>()
                    .IncludeBase<VerOld.MethodBuilderEntity.ICommandPositionRow, VerNew.MethodBuilderEntity.ICommandPositionRow>();

                cfg.CreateMap<VerOld.MethodBuilderEntity.ICommandChannelCycleData, VerNew.MethodBuilderEntity.ICommandChannelCycleData>();
                cfg.CreateMap<VerOld.MethodBuilderEntity.CommandPositionRowMapped, VerNew.MethodBuilderEntity.CommandPositionRowMapped>()
                    .IncludeBase<VerOld.MethodBuilderEntity.ICommandPositionRow, VerNew.MethodBuilderEntity.ICommandPositionRow>();

                cfg.CreateMap<VerOld.MethodBuilderEntity.CommandChannelCycleData, VerNew.MethodBuilderEntity.CommandChannelCycleData>()
                    .IncludeBase<VerOld.MethodBuilderEntity.ICommandChannelCycleData, VerNew.MethodBuilderEntity.ICommandChannelCycleData>();

                cfg.CreateMap<VerOld.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics, VerNew.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics>()
                    .IncludeBase<VerOld.MethodBuilderEntity.ICommandChannelCycleData, VerNew.MethodBuilderEntity.ICommandChannelCycleData>();

                cfg.CreateMap<VerOld.MethodBuilderEntity.CommandChannelCycleDataMapped, VerNew.MethodBuilderEntity.CommandChannelCycleDataMapped>()
                    .IncludeBase<VerOld.MethodBuilderEntity.ICommandChannelCycleData, VerNew.MethodBuilderEntity.ICommandChannelCycleData>();


            });
            // This throws while the converter is being built if any version 5 member has no source
            // or explicit setting. That check is the reason for the Ignore and MapFrom calls
            // above.
            configMapper.AssertConfigurationIsValid();
            _mapper = configMapper.CreateMapper();
        }

        /// <summary>
        /// Flattens the three version 4 string lists into one list of typed entries: positive
        /// first, then negative, then blank, each kept in source order. For example,
        /// PositiveControls ["A"], empty NegativeControls and BlankControls ["B","C"] give Positive
        /// A, Blank B, Blank C. A null source list makes its foreach throw a
        /// NullReferenceException.
        /// </summary>
        private static void UpdateControlTypeSolutions(VerOld.MethodBuilderEntity.Method source, VerNew.MethodBuilderEntity.Method target) {
            // Any value already on the target is replaced, so the result comes only from the
            // source lists.
            target.ControlTypeSolutions = new List<VerNew.MethodBuilderEntity.ControlTypeSolution>();
            foreach (string posControl in source.PositiveControls) {
                target.ControlTypeSolutions.Add(new VerNew.MethodBuilderEntity.ControlTypeSolution {
                    ControlType = VerNew.MethodBuilderEntity.MethodRunInjectionControlType.PositiveControl,
                    Solution = posControl
                });
            }

            foreach (string negControl in source.NegativeControls) {
                target.ControlTypeSolutions.Add(new VerNew.MethodBuilderEntity.ControlTypeSolution {
                    ControlType = VerNew.MethodBuilderEntity.MethodRunInjectionControlType.NegativeControl,
                    Solution = negControl
                });
            }

            foreach (string blankControl in source.BlankControls) {
                target.ControlTypeSolutions.Add(new VerNew.MethodBuilderEntity.ControlTypeSolution {
                    ControlType = VerNew.MethodBuilderEntity.MethodRunInjectionControlType.BlankControl,
                    Solution = blankControl
                });
            }
        }


        /// <summary>
        /// Gathers only plain CommandPositionRow entries, since other ICommandPositionRow
        /// implementations cannot be handled by the helpers. The two type checks are independent. A
        /// command that is neither Aba nor single cycle kinetics leaves PositionRows untouched, and
        /// a null PositionRows makes the foreach throw.
        /// </summary>
        private static void UpdateCommandPositionRows(VerNew.MethodBuilderEntity.CommandCycleData target) {
            List<VerNew.MethodBuilderEntity.CommandPositionRow> positionRows = new List<VerNew.MethodBuilderEntity.CommandPositionRow>();
            foreach (VerNew.MethodBuilderEntity.ICommandPositionRow commandPositionRow in target.PositionRows) {
                if (commandPositionRow is VerNew.MethodBuilderEntity.CommandPositionRow cp) {
                    positionRows.Add(cp);
                }
            }

            // The Aba helper changes rows in place. The gathered list holds the same objects as
            // target.PositionRows, so nothing needs to be reassigned.
            if (target.Command is VerNew.MethodBuilderEntity.Commands.AbaCommand) {
                UpdateAbaPositionRows(positionRows);
            }

            if (target.Command is VerNew.MethodBuilderEntity.Commands.SingleCycleKineticsCommand) {
                UpdateSingleCycleKineticsPositionRows(target, positionRows);
            }
        }

        /// <summary>
        /// Rows with InjectNumber 1 are kept as they are. Each row with a higher InjectNumber is
        /// wrapped in a mapped row that points back to the first inject-1 row and keeps its own
        /// InjectNumber and Channels. Rows with InjectNumber 0 or below are dropped. For example,
        /// rows numbered 1, 2, 3 become [row1, mapped(2 → row1), mapped(3 → row1)], in their
        /// original order.
        /// </summary>
        private static void UpdateSingleCycleKineticsPositionRows(VerNew.MethodBuilderEntity.CommandCycleData target, List<VerNew.MethodBuilderEntity.CommandPositionRow> positionRows) {
            List<VerNew.MethodBuilderEntity.ICommandPositionRow> positionRowsOfSCK = new List<VerNew.MethodBuilderEntity.ICommandPositionRow>();
            foreach (VerNew.MethodBuilderEntity.CommandPositionRow cpRow in positionRows) {
                if (cpRow.InjectNumber == 1) {
                    positionRowsOfSCK.Add(cpRow);
                    continue;
                }

                if (cpRow.InjectNumber > 1) {
                    // First throws an InvalidOperationException when a row above 1 exists but no
                    // row has InjectNumber 1.
                    VerNew.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics cpRowMapped = new VerNew.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics {
                        CommandPositionRowBackingObject = positionRows.First(x => x.InjectNumber == 1),
                        InjectNumber = cpRow.InjectNumber,
                        Channels = cpRow.Channels
                    };
                    positionRowsOfSCK.Add(cpRowMapped);
                }
            }

            // The list is replaced rather than edited. Entries that were not plain
            // CommandPositionRow objects before the rebuild are not carried over.
            target.PositionRows = positionRowsOfSCK;
        }

        /// <summary>
        /// Copies DissociationTime from the first FlankingInjection row onto the first Injection
        /// row. If either row is missing, nothing changes. Other rows with the same types are not
        /// touched.
        /// </summary>
        private static void UpdateAbaPositionRows(List<VerNew.MethodBuilderEntity.CommandPositionRow> positionRows) {
            VerNew.MethodBuilderEntity.CommandPositionRow injectRow = positionRows.FirstOrDefault(r => r.PositionRowType == VerNew.PositioningEntity.PositionRowType.Injection);
            if (injectRow != null) {
                VerNew.MethodBuilderEntity.CommandPositionRow dissociationRow = positionRows.FirstOrDefault(r => r.PositionRowType == VerNew.PositioningEntity.PositionRowType.FlankingInjection);
                if (dissociationRow != null) {
                    injectRow.DissociationTime = dissociationRow.DissociationTime;
                }
            }

        }

        #region Public Methods

        /// <summary>
        /// Convert Version 4 of the Method Builder into Version 5
        /// </summary>
        public VerNew.MethodBuilderEntityRoot Convert(VerOld.MethodBuilderEntityRoot sourceVersionEvaluationEntityRoot) {
            // All the work happens in the mapper configured in the constructor.
            return MapLibraryRootVer4ToVer5(sourceVersionEvaluationEntityRoot);
        }

        #endregion

        #region Private Methods


        private VerNew.MethodBuilderEntityRoot MapLibraryRootVer4ToVer5(VerOld.MethodBuilderEntityRoot sourceRoot) {
            // Map builds a new version 5 root, and the type maps above carry the conversion into
            // all nested members.
            VerNew.MethodBuilderEntityRoot libraryRoot = _mapper.Map<VerNew.MethodBuilderEntityRoot>(sourceRoot);
            return libraryRoot;
        }

        #endregion

    }

}
