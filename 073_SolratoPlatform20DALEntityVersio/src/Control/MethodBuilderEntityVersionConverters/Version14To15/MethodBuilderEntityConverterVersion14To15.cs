/*
 * Converts a version 14 method builder entity tree into its version 15 form through one AutoMapper
 * configuration, built once into a static mapper. Most types are copied member for member.
 * Inheritance chains are registered with Include, so a base-typed reference in the source comes
 * out as the matching derived version 15 type. A few target members are left out of the automatic
 * mapping and filled by AfterMap callbacks: flow path values of immobilization assay steps, the
 * two fixed flow path flags on commands, and the alternative path flag and command type of
 * immobilization commands. Convert is the public entry and hands the root straight to the shared
 * mapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.PositioningEntity.Positions;
using Version14 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14;
using Version15 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version14To15
{
	/// <summary>
	/// Holds no instance state; every instance uses the same static mapper, so any instance
	/// converts the same way.
	/// </summary>
	public sealed class MethodBuilderEntityConverterVersion14To15 : IConverter<MethodBuilderEntityRoot, Version15.MethodBuilderEntityRoot>
	{
		/// <summary>
		/// Runs in the static initializer, so a configuration that fails validation throws when the
		/// class is first used, wrapped in a TypeInitializationException, not later during a
		/// conversion.
		/// </summary>
		private static readonly IMapper _mapper = Create();

		private static IMapper Create()
		{
			var config = new MapperConfiguration(c =>
			{
				// Lets a null source collection stay null in the target instead of becoming an
				// empty collection.
				c.AllowNullCollections = true;
				// Lets null source members map to null target members.
				c.AllowNullDestinationValues = true;

				// forward map the different entity types with specific overridden properties

				c.CreateMap<MethodBuilderEntityRoot, Version15.MethodBuilderEntityRoot>();

				// **************  mapping for classes and attribute types in namespace DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity  **************

				c.CreateMap<Version14.MethodBuilderEntity.Method, Version15.MethodBuilderEntity.Method>();
				c.CreateMap<Version14.MethodBuilderEntity.Immobilization.ImmobilizationMethod, Version15.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();

				c.CreateMap<ControlTypeSolution, Version15.MethodBuilderEntity.ControlTypeSolution>();

				c.CreateMap<Version14.MethodBuilderEntity.CycleRunList.CycleRunListSettings, Version15.MethodBuilderEntity.CycleRunList.CycleRunListSettings>();
				c.CreateMap<Version14.MethodBuilderEntity.CycleRunList.ColumnDefinition, Version15.MethodBuilderEntity.CycleRunList.ColumnDefinition>();

				// An open generic map, so every closed PositioningValue<T> is covered without one
				// map per type argument.
				c.CreateMap(typeof(PositioningValue<>), typeof(Version15.PositioningEntity.PositioningValue<>));
				c.CreateMap<PositioningSettings, Version15.PositioningEntity.PositioningSettings>();
				c.CreateMap<PlateDefinition, Version15.PositioningEntity.PlateDefinition>();
				c.CreateMap<PositioningGroup, Version15.PositioningEntity.PositioningGroup>();
				// Include makes a PositioningVial-typed reference that holds an
				// EmptyPositioningVial come out as the version 15 EmptyPositioningVial; the
				// derived pair still needs its own map on the next line.
				c.CreateMap<PositioningVial, Version15.PositioningEntity.PositioningVial>().Include<EmptyPositioningVial, Version15.PositioningEntity.EmptyPositioningVial>();
				c.CreateMap<EmptyPositioningVial, Version15.PositioningEntity.EmptyPositioningVial>();
				c.CreateMap<PositioningVialVariable, Version15.PositioningEntity.PositioningVialVariable>();
				c.CreateMap<HotelPosition, Version15.PositioningEntity.Positions.HotelPosition>();
				c.CreateMap<InjectPosition, Version15.PositioningEntity.Positions.InjectPosition>();
				c.CreateMap<VialPosition, Version15.PositioningEntity.Positions.VialPosition>();

				c.CreateMap<ChannelSelection, Version15.MethodBuilderEntity.ChannelSelection>();

				// Both derived steps are included so a collection typed as AssayStep keeps each
				// element's concrete type; their own maps follow.
				c.CreateMap<AssayStep, Version15.MethodBuilderEntity.AssayStep>()
						.Include<AssayStepImmobilization, Version15.MethodBuilderEntity.Immobilization.AssayStepImmobilization>()
						.Include<AssayStepTemperatures, Version15.MethodBuilderEntity.AssayStepTemperatures>();
				// FlowPathValue is ignored so that validation does not report it as unmapped;
				// CreateFlowPathValue sets it after the other members are copied.
				c.CreateMap<AssayStepImmobilization, Version15.MethodBuilderEntity.Immobilization.AssayStepImmobilization>()
					.ForMember(target => target.FlowPathValue, option => option.Ignore())
					.AfterMap(CreateFlowPathValue);
				c.CreateMap<AssayStepTemperatures, Version15.MethodBuilderEntity.AssayStepTemperatures>();

				c.CreateMap<AssayStepCollection, Version15.MethodBuilderEntity.AssayStepCollection>();

				// Keeps immobilization cycle templates as their derived type when they are
				// referenced as CycleTemplate.
				c.CreateMap<CycleTemplate, Version15.MethodBuilderEntity.CycleTemplate>()
						.Include<ImmobilizationCycleTemplate, Version15.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();
				c.CreateMap<ImmobilizationCycleTemplate, Version15.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();

				// Each listed command type keeps its concrete version 15 type when held as
				// BaseCommand. The two fixed flow path flags are ignored by automatic mapping and
				// are set instead by AfterMap callbacks from the source object's runtime type.
				c.CreateMap<BaseCommand, Version15.MethodBuilderEntity.BaseCommand>()
						.Include<BaseImmobilizationCommand, Version15.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
						.Include<AbaCommand, Version15.MethodBuilderEntity.Commands.AbaCommand>()
						.Include<AnalyteCommand, Version15.MethodBuilderEntity.Commands.AnalyteCommand>()
						.Include<CaptureCommand, Version15.MethodBuilderEntity.Commands.CaptureCommand>()
						.Include<CarryOverCommand, Version15.MethodBuilderEntity.Commands.CarryOverCommand>()
						.Include<EnhancementCommand, Version15.MethodBuilderEntity.Commands.EnhancementCommand>()
						.Include<RegenerationCommand, Version15.MethodBuilderEntity.Commands.RegenerationCommand>()
						.Include<SingleCycleKineticsCommand, Version15.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>()
						.Include<SolventCorrectionClassicCommand, Version15.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>()
						.Include<WaitCommand, Version15.MethodBuilderEntity.Commands.WaitCommand>()
						.Include<WashCommand, Version15.MethodBuilderEntity.Commands.WashCommand>()
						.Include<DualCommand, Version15.MethodBuilderEntity.Commands.DualCommand>()
						.Include<DualPartACommand, Version15.MethodBuilderEntity.Commands.DualPartACommand>()
						.ForMember(target => target.IsFixedFlowPathValue, option => option.Ignore())
						.AfterMap(SetIsFixedFlowPathValue)
						.ForMember(target => target.IsFixedFlankingFlowPathValue, option => option.Ignore())
						.AfterMap(SetIsFixedFlankingFlowPathValue);
				// Used wherever a FlowPathValue member is copied rather than built by a callback.
				c.CreateMap<FlowPathValue, Version15.MethodBuilderEntity.FlowPathValue>();

				// BaseImmobilizationCommand is itself included under BaseCommand above and
				// includes four concrete immobilization commands, so the chain has two levels.
				// SupportsAlternativePath is ignored here and filled in by
				// UpdateBaseImmobilizationCommand.
				c.CreateMap<BaseImmobilizationCommand, Version15.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
						.ForMember(target => target.SupportsAlternativePath, option => option.Ignore())
						.AfterMap(UpdateBaseImmobilizationCommand)
						.Include<InjectImmobilizationCommand, Version15.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
						.Include<WashImmobilizationCommand, Version15.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>()
						.Include<LigandAimForImmobilizationCommand, Version15.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand>()
						.Include<LigandTestInjectCommand, Version15.MethodBuilderEntity.Immobilization.LigandTestInjectCommand>();
				c.CreateMap<InjectImmobilizationCommand, Version15.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>();
				// Wash immobilization commands get an empty FlowPathValue rather than one mapped
				// from the source.
				c.CreateMap<WashImmobilizationCommand, Version15.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>()
						.ForMember(target => target.FlowPathValue, option => option.UseValue(new Version15.MethodBuilderEntity.FlowPathValue(Array.Empty<int>())));
				c.CreateMap<LigandAimForImmobilizationCommand, Version15.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand>();
				c.CreateMap<LigandTestInjectCommand, Version15.MethodBuilderEntity.Immobilization.LigandTestInjectCommand>();

				c.CreateMap<AbaCommand, Version15.MethodBuilderEntity.Commands.AbaCommand>();
				// GeneralCommand is reached through AnalyteCommand's Include and is not listed
				// directly among BaseCommand's includes.
				c.CreateMap<AnalyteCommand, Version15.MethodBuilderEntity.Commands.AnalyteCommand>()
						.Include<GeneralCommand, Version15.MethodBuilderEntity.Commands.GeneralCommand>();
				c.CreateMap<CaptureCommand, Version15.MethodBuilderEntity.Commands.CaptureCommand>();
				c.CreateMap<CarryOverCommand, Version15.MethodBuilderEntity.Commands.CarryOverCommand>();
				c.CreateMap<CustomVariable, Version15.MethodBuilderEntity.Commands.CustomVariable>();
				c.CreateMap<EnhancementCommand, Version15.MethodBuilderEntity.Commands.EnhancementCommand>();
				c.CreateMap<GeneralCommand, Version15.MethodBuilderEntity.Commands.GeneralCommand>();
				c.CreateMap<RegenerationCommand, Version15.MethodBuilderEntity.Commands.RegenerationCommand>();
				c.CreateMap<SingleCycleKineticsCommand, Version15.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>();
				c.CreateMap<SolventCorrectionClassicCommand, Version15.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>();
				c.CreateMap<WaitCommand, Version15.MethodBuilderEntity.Commands.WaitCommand>();
				c.CreateMap<WashCommand, Version15.MethodBuilderEntity.Commands.WashCommand>();
				c.CreateMap<DualCommand, Version15.MethodBuilderEntity.Commands.DualCommand>();
				c.CreateMap<DualPartACommand, Version15.MethodBuilderEntity.Commands.DualPartACommand>();
				c.CreateMap<Version14.PositioningEntity.PositioningGroup, Version15.PositioningEntity.PositioningGroup>();

				c.CreateMap<AssayStepCycleRunCollection, Version15.MethodBuilderEntity.AssayStepCycleRunCollection>();
				c.CreateMap<CycleInstance, Version15.MethodBuilderEntity.CycleInstance>();
				c.CreateMap<CycleDataRow, Version15.MethodBuilderEntity.CycleDataRow>();
				c.CreateMap<CommandCycleData, Version15.MethodBuilderEntity.CommandCycleData>();
				// IncludeBase registers this pair as derived from the interface pair, so a source
				// typed as ICommandPositionRow maps to the matching concrete version 15 row. The
				// two maps that follow use the same pattern.
				c.CreateMap<CommandPositionRow, Version15.MethodBuilderEntity.CommandPositionRow>()
						.IncludeBase<ICommandPositionRow, Version15.MethodBuilderEntity.ICommandPositionRow>();
				c.CreateMap<CommandPositionRowMapped, Version15.MethodBuilderEntity.CommandPositionRowMapped>()
						.IncludeBase<ICommandPositionRow, Version15.MethodBuilderEntity.ICommandPositionRow>();
				c.CreateMap<CommandPositionRowMappedSingleCycleKinetics, Version15.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics>()
						.IncludeBase<ICommandPositionRow, Version15.MethodBuilderEntity.ICommandPositionRow>();
				// Same pattern for channel cycle data: each concrete pair is tied to the
				// ICommandChannelCycleData interface pair.
				c.CreateMap<CommandChannelCycleData, Version15.MethodBuilderEntity.CommandChannelCycleData>()
						.IncludeBase<ICommandChannelCycleData, Version15.MethodBuilderEntity.ICommandChannelCycleData>();
				c.CreateMap<CommandChannelCycleDataMappedSingleCycleKinetics, Version15.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics>()
						.IncludeBase<ICommandChannelCycleData, Version15.MethodBuilderEntity.ICommandChannelCycleData>();
				c.CreateMap<CommandChannelCycleDataMapped, Version15.MethodBuilderEntity.CommandChannelCycleDataMapped>()
						.IncludeBase<ICommandChannelCycleData, Version15.MethodBuilderEntity.ICommandChannelCycleData>();
				c.CreateMap<ConcentrationUnitSetting, Version15.MethodBuilderEntity.ConcentrationUnitSetting>();
			});

			// Throws if any destination member is neither mapped nor ignored, which is why the
			// callback-filled members above are marked Ignore.
			config.AssertConfigurationIsValid();

			// The mapper built here is the one stored in _mapper and used by every conversion.
			return config.CreateMapper();
		}

		/// <summary>
		/// Runs after every mapping that goes through the BaseCommand map.
		/// </summary>
		private static void SetIsFixedFlowPathValue(BaseCommand arg1, Version15.MethodBuilderEntity.BaseCommand arg2)
		{
			// True only when the source is a DualCommand or a type derived from it; every other
			// command gets false.
			arg2.IsFixedFlowPathValue = arg1 is DualCommand;
		}

		private static void SetIsFixedFlankingFlowPathValue(BaseCommand arg1, Version15.MethodBuilderEntity.BaseCommand arg2)
		{
			// True only for an AbaCommand source or a subtype of it; for example, a WashCommand
			// gets false.
			arg2.IsFixedFlankingFlowPathValue = arg1 is AbaCommand;
		}

		/// <summary>
		/// Runs after an immobilization command is mapped and completes the two version 15 members
		/// that have no direct source member. The two steps write different members and do not
		/// depend on each other.
		/// </summary>
		private static void UpdateBaseImmobilizationCommand(BaseImmobilizationCommand oldCommand, Version15.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand newCommand)
		{
			CreateSupportsAlternativePath(oldCommand, newCommand);

			UpdateCommandImmobilizationType(oldCommand, newCommand);
		}

		/// <summary>
		/// Derives the flag from the old per-path map, since version 14 has no member with that
		/// name.
		/// </summary>
		private static void CreateSupportsAlternativePath(BaseImmobilizationCommand oldCommand, Version15.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand newCommand)
		{
			// Example: an entry for A1_A2_A3_A4 whose FlowCellsInOrder is exactly [2] gives true.
			// [1, 2], [2, 2], an empty list or a missing key give false. SequenceEqual compares
			// order and length, not just membership.
			if (oldCommand.FlowPathCommandPathMap.ContainsKey(FlowPathSelection.A1_A2_A3_A4)
				&& oldCommand.FlowPathCommandPathMap[FlowPathSelection.A1_A2_A3_A4].FlowCellsInOrder.SequenceEqual(new List<int> { 2 }))
			{
				newCommand.SupportsAlternativePath = true;
			}
			else
			{
				newCommand.SupportsAlternativePath = false;
			}
		}

		private static void UpdateCommandImmobilizationType(BaseImmobilizationCommand oldCommand, Version15.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand newCommand)
		{
			// Moves the old immobilization-specific enum onto the shared version 15 CommandType. A
			// value not listed in a case leaves CommandType as the mapping produced it.
			switch (oldCommand.CommandImmobilizationType)
			{
				case CommandTypeImmobilization.Activation:
					newCommand.CommandType = Version15.MethodBuilderEntity.CommandType.Activation;
					break;
				case CommandTypeImmobilization.Coupling:
					newCommand.CommandType = Version15.MethodBuilderEntity.CommandType.Coupling;
					break;
				case CommandTypeImmobilization.Deactivation:
					newCommand.CommandType = Version15.MethodBuilderEntity.CommandType.Deactivation;
					break;
				case CommandTypeImmobilization.LigandAim:
					newCommand.CommandType = Version15.MethodBuilderEntity.CommandType.LigandAim;
					break;
				case CommandTypeImmobilization.LigandTestInject:
					newCommand.CommandType = Version15.MethodBuilderEntity.CommandType.LigandTestInject;
					break;
			}
		}

		/// <summary>
		/// Builds the version 15 flow path value from the single old FlowCellInUse selection.
		/// </summary>
		private static void CreateFlowPathValue(AssayStepImmobilization oldAssayStepImmobilization, Version15.MethodBuilderEntity.Immobilization.AssayStepImmobilization newAssayStepImmobilization)
		{
			// Example traces: A1 gives [1], A2 gives [2], ALL and A1_A2_A3_A4 both give [1, 2],
			// and None gives an empty array. Any other value leaves FlowPathValue unassigned by
			// this method.
			switch (oldAssayStepImmobilization.FlowCellInUse)
			{
				case FlowPathSelection.A1:
					newAssayStepImmobilization.FlowPathValue = new Version15.MethodBuilderEntity.FlowPathValue(new[] { 1 });
					break;
				case FlowPathSelection.A2:
					newAssayStepImmobilization.FlowPathValue = new Version15.MethodBuilderEntity.FlowPathValue(new[] { 2 });
					break;
				case FlowPathSelection.ALL:
					newAssayStepImmobilization.FlowPathValue = new Version15.MethodBuilderEntity.FlowPathValue(new[] { 1, 2 });
					break;
				case FlowPathSelection.A1_A2_A3_A4:
					newAssayStepImmobilization.FlowPathValue = new Version15.MethodBuilderEntity.FlowPathValue(new[] { 1, 2 });
					break;
				case FlowPathSelection.None:
					newAssayStepImmobilization.FlowPathValue = new Version15.MethodBuilderEntity.FlowPathValue(Array.Empty<int>());
					break;
			}
		}

		/// <summary>
		/// Implements IConverter by delegating to the static mapper, so the result depends only on
		/// the source.
		/// </summary>
		public Version15.MethodBuilderEntityRoot Convert(MethodBuilderEntityRoot source)
		{
			return (MapLibraryRootVer14ToVer15(source));
		}

		private static Version15.MethodBuilderEntityRoot MapLibraryRootVer14ToVer15(
			MethodBuilderEntityRoot sourceRoot)
		{
			// Maps from the root down, using the Include chains above to pick each nested object's
			// version 15 type.
			return (_mapper.Map<Version15.MethodBuilderEntityRoot>(sourceRoot));
		}
	}
}
