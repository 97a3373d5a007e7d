/*
 * Upgrades a version 16 method builder entity graph to version 17 by copying it with one
 * AutoMapper configuration that is built and validated once, when the class is first initialized.
 * Create registers a map for each type pair it lists, and uses Include and IncludeBase so that
 * derived steps, commands, vials, templates and methods keep their runtime type in the copy. Two
 * members are not copied: V17 ExcludedPositions is always a new empty list, and a WashCommand's
 * flow path is rebuilt from an empty array. After a Method or ImmobilizationMethod is mapped,
 * FixOldConversionIssues walks the new steps, commands and cycle data with MapRecursively and
 * EmptyIfNull. It replaces nested collections with List copies and rebuilds the flow path of each
 * wash immobilization command.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AutoMapper;

using V16 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16;
using V17 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version16To17
{
	/// <summary>
	/// Converter from version 16 to version 17
	/// </summary>
	/// <remarks>
	/// Uses <see cref="IMapper"/> to copy the entities. Null collections are kept as null.
	/// </remarks>
	public sealed class MethodBuilderEntityConverterVersion16To17 : IConverter<V16.MethodBuilderEntityRoot, V17.MethodBuilderEntityRoot>
	{
		/// <summary>
		/// Shared by every instance and every call. Because it is filled from a static initializer,
		/// a validation failure inside Create surfaces as a TypeInitializationException on first
		/// use of this class.
		/// </summary>
		private static readonly IMapper _mapper = Create();

		/// <summary>
		/// The whole graph is copied in one Map call, with nested objects resolved through the maps
		/// registered in Create and the AfterMap fix-ups run as part of it. With
		/// AllowNullDestinationValues set, a null source should give a null result.
		/// </summary>
		public V17.MethodBuilderEntityRoot Convert(V16.MethodBuilderEntityRoot source)
		{
			return _mapper.Map<V17.MethodBuilderEntityRoot>(source);
		}

		private static IMapper Create()
		{
			MapperConfiguration config = new MapperConfiguration(c =>
			{
				// Keep null collections as null.
				c.AllowNullCollections = true;

				// A null source member is assigned as null instead of a new destination object
				// being constructed for it.
				c.AllowNullDestinationValues = true;

				// Entry map for Convert; the root's members reach every other map below through
				// member-by-member mapping.
				c.CreateMap<V16.MethodBuilderEntityRoot, V17.MethodBuilderEntityRoot>();

				//
				// PositioningEntity
				//

				c.CreateMap<
						V16.PositioningEntity.ConcentrationUnit,
						V17.PositioningEntity.ConcentrationUnit>();

				// Enum pairs like this one are mapped member by member; the enum values must keep
				// matching between the two versions.
				c.CreateMap<V16.PositioningEntity.PositioningGroupType, V17.PositioningEntity.PositioningGroupType>();
				c.CreateMap<V16.PositioningEntity.PositioningDirection, V17.PositioningEntity.PositioningDirection>();
				c.CreateMap<V16.PositioningEntity.VialAffinity, V17.PositioningEntity.VialAffinity>();
				c.CreateMap<V16.PositioningEntity.PositioningGroup, V17.PositioningEntity.PositioningGroup>();
				c.CreateMap<V16.PositioningEntity.FullPlateStrategy, V17.PositioningEntity.FullPlateStrategy>();
				c.CreateMap<
					V16.PositioningEntity.PositioningVialRowDirection,
					V17.PositioningEntity.PositioningVialRowDirection>();
				c.CreateMap<V16.PositioningEntity.PositioningMode, V17.PositioningEntity.PositioningMode>();
				c.CreateMap<V16.PositioningEntity.PlateDefinition, V17.PositioningEntity.PlateDefinition>();
				// The source's excluded positions are never read: each mapped settings object gets
				// its own new empty list from CreateEmptyExcludePositionsList, so no two settings
				// objects share one list.
				c.CreateMap<V16.PositioningEntity.PositioningSettings, V17.PositioningEntity.PositioningSettings>()
						.ForMember(
								dest => dest.ExcludedPositions,
								opts => opts.MapFrom((src, dest) => CreateEmptyExcludePositionsList(src)));
				// Open generic map: one registration covers every closed PositioningValue<T> pair,
				// with T carried over unchanged.
				c.CreateMap(
						typeof(V16.PositioningEntity.PositioningValue<>),
						typeof(V17.PositioningEntity.PositioningValue<>));

				c.CreateMap<V16.PositioningEntity.PositionRowType, V17.PositioningEntity.PositionRowType>();
				// Include makes a V16 EmptyPositioningVial, even when held as PositioningVial,
				// come out as a V17 EmptyPositioningVial; the derived pair still needs its own
				// map, which the next line provides.
				c.CreateMap<V16.PositioningEntity.PositioningVial, V17.PositioningEntity.PositioningVial>()
						.Include<
								V16.PositioningEntity.EmptyPositioningVial,
								V17.PositioningEntity.EmptyPositioningVial>();
				c.CreateMap<V16.PositioningEntity.EmptyPositioningVial, V17.PositioningEntity.EmptyPositioningVial>();
				c.CreateMap<V16.PositioningEntity.PositioningVialVariable, V17.PositioningEntity.PositioningVialVariable>();
				c.CreateMap<V16.PositioningEntity.Positions.Bottle, V17.PositioningEntity.Positions.Bottle>();
				c.CreateMap<V16.PositioningEntity.Positions.HotelPosition, V17.PositioningEntity.Positions.HotelPosition>();
				c.CreateMap<V16.PositioningEntity.Positions.InjectPosition, V17.PositioningEntity.Positions.InjectPosition>();
				c.CreateMap<V16.PositioningEntity.Positions.VialPosition, V17.PositioningEntity.Positions.VialPosition>();

				//
				// MethodBuilderEntity
				//

				c.CreateMap<V16.MethodBuilderEntity.AssayStepType, V17.MethodBuilderEntity.AssayStepType>();
				c.CreateMap<V16.MethodBuilderEntity.RecurrenceType, V17.MethodBuilderEntity.RecurrenceType>();
				// Immobilization steps and temperature steps stored in AssayStep members keep
				// their derived type; both derived pairs are also registered further down.
				c.CreateMap<V16.MethodBuilderEntity.AssayStep, V17.MethodBuilderEntity.AssayStep>()
						.Include<
								V16.MethodBuilderEntity.Immobilization.AssayStepImmobilization,
								V17.MethodBuilderEntity.Immobilization.AssayStepImmobilization>()
						.Include<
								V16.MethodBuilderEntity.AssayStepTemperatures,
								V17.MethodBuilderEntity.AssayStepTemperatures>();
				c.CreateMap<
						V16.MethodBuilderEntity.AssayStepCycleRunCollection,
						V17.MethodBuilderEntity.AssayStepCycleRunCollection>();
				c.CreateMap<
						V16.MethodBuilderEntity.AssayStepCollection,
						V17.MethodBuilderEntity.AssayStepCollection>();
				c.CreateMap<
						V16.MethodBuilderEntity.AssayStepTemperatures,
						V17.MethodBuilderEntity.AssayStepTemperatures>();
				c.CreateMap<V16.MethodBuilderEntity.InjectionType, V17.MethodBuilderEntity.InjectionType>();
				c.CreateMap<V16.MethodBuilderEntity.CommandType, V17.MethodBuilderEntity.CommandType>();

				// Every command subtype that can occur in a command list must be listed here to be
				// copied as its own type; a type left off this list would be mapped through the
				// BaseCommand map alone.
				c.CreateMap<V16.MethodBuilderEntity.BaseCommand, V17.MethodBuilderEntity.BaseCommand>()
						.Include<
								V16.MethodBuilderEntity.Commands.AbaCommand,
								V17.MethodBuilderEntity.Commands.AbaCommand>()
						.Include<
								V16.MethodBuilderEntity.Commands.AnalyteCommand,
								V17.MethodBuilderEntity.Commands.AnalyteCommand>()
						.Include<
								V16.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand,
								V17.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
						.Include<
								V16.MethodBuilderEntity.Commands.CaptureCommand,
								V17.MethodBuilderEntity.Commands.CaptureCommand>()
						.Include<
								V16.MethodBuilderEntity.Commands.CarryOverCommand,
								V17.MethodBuilderEntity.Commands.CarryOverCommand>()
						.Include<
								V16.MethodBuilderEntity.Commands.DualCommand,
								V17.MethodBuilderEntity.Commands.DualCommand>()
						.Include<
								V16.MethodBuilderEntity.Commands.DualPartACommand,
								V17.MethodBuilderEntity.Commands.DualPartACommand>()
						.Include<
								V16.MethodBuilderEntity.Commands.EjectTrayCommand,
								V17.MethodBuilderEntity.Commands.EjectTrayCommand>()
						.Include<
								V16.MethodBuilderEntity.Commands.EnhancementCommand,
								V17.MethodBuilderEntity.Commands.EnhancementCommand>()
						.Include<
								V16.MethodBuilderEntity.Commands.GeneralCommand,
								V17.MethodBuilderEntity.Commands.GeneralCommand>()
						.Include<
								V16.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand,
								V17.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
						.Include<
								V16.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand,
								V17.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand>()
						.Include<
								V16.MethodBuilderEntity.Immobilization.LigandTestInjectCommand,
								V17.MethodBuilderEntity.Immobilization.LigandTestInjectCommand>()
						.Include<
								V16.MethodBuilderEntity.Commands.RegenerationCommand,
								V17.MethodBuilderEntity.Commands.RegenerationCommand>()
						.Include<
								V16.MethodBuilderEntity.Commands.SingleCycleKineticsCommand,
								V17.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>()
						.Include<
								V16.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand,
								V17.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>()
						.Include<
								V16.MethodBuilderEntity.Commands.WaitCommand,
								V17.MethodBuilderEntity.Commands.WaitCommand>()
						.Include<
								V16.MethodBuilderEntity.Commands.WashCommand,
								V17.MethodBuilderEntity.Commands.WashCommand>()
						.Include<
								V16.MethodBuilderEntity.Immobilization.WashImmobilizationCommand,
								V17.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();
				c.CreateMap<V16.MethodBuilderEntity.ChannelSelection, V17.MethodBuilderEntity.ChannelSelection>();
				c.CreateMap<V16.MethodBuilderEntity.MethodRunInjectionControlType, V17.MethodBuilderEntity.MethodRunInjectionControlType>();
				c.CreateMap<V16.MethodBuilderEntity.CommandChannelCycleDataMapped, V17.MethodBuilderEntity.CommandChannelCycleDataMapped>().IncludeBase<V16.MethodBuilderEntity.ICommandChannelCycleData, V17.MethodBuilderEntity.ICommandChannelCycleData>();
				c.CreateMap<V16.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics, V17.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics>().IncludeBase<V16.MethodBuilderEntity.ICommandChannelCycleData, V17.MethodBuilderEntity.ICommandChannelCycleData>();
				c.CreateMap<V16.MethodBuilderEntity.ICommandChannelCycleData, V17.MethodBuilderEntity.ICommandChannelCycleData>();
				c.CreateMap<V16.MethodBuilderEntity.CommandChannelCycleData, V17.MethodBuilderEntity.CommandChannelCycleData>().IncludeBase<V16.MethodBuilderEntity.ICommandChannelCycleData, V17.MethodBuilderEntity.ICommandChannelCycleData>();
				c.CreateMap<V16.MethodBuilderEntity.CommandCycleData, V17.MethodBuilderEntity.CommandCycleData>();
				// Base map for the three position row classes below, which attach to it with
				// IncludeBase in the same way as the cycle data maps above.
				c.CreateMap<V16.MethodBuilderEntity.ICommandPositionRow, V17.MethodBuilderEntity.ICommandPositionRow>();
				c.CreateMap<V16.MethodBuilderEntity.CommandPositionRow, V17.MethodBuilderEntity.CommandPositionRow>().IncludeBase<V16.MethodBuilderEntity.ICommandPositionRow, V17.MethodBuilderEntity.ICommandPositionRow>();
				c.CreateMap<V16.MethodBuilderEntity.CommandPositionRowMapped, V17.MethodBuilderEntity.CommandPositionRowMapped>().IncludeBase<V16.MethodBuilderEntity.ICommandPositionRow, V17.MethodBuilderEntity.ICommandPositionRow>();
				c.CreateMap<V16.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics, V17.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics>().IncludeBase<V16.MethodBuilderEntity.ICommandPositionRow, V17.MethodBuilderEntity.ICommandPositionRow>();
				c.CreateMap<V16.MethodBuilderEntity.ConcentrationUnitSetting, V17.MethodBuilderEntity.ConcentrationUnitSetting>();
				c.CreateMap<V16.MethodBuilderEntity.ControlTypeSolution, V17.MethodBuilderEntity.ControlTypeSolution>();
				c.CreateMap<V16.MethodBuilderEntity.CycleDataRow, V17.MethodBuilderEntity.CycleDataRow>();

				c.CreateMap<V16.MethodBuilderEntity.CycleInstance, V17.MethodBuilderEntity.CycleInstance>();
				// Immobilization cycle templates kept as CycleTemplate keep their derived type.
				c.CreateMap<V16.MethodBuilderEntity.CycleTemplate, V17.MethodBuilderEntity.CycleTemplate>()
						.Include<
								V16.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate,
								V17.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();
				c.CreateMap<V16.MethodBuilderEntity.FlowPathValue, V17.MethodBuilderEntity.FlowPathValue>();
				c.CreateMap<
						V16.MethodBuilderEntity.TotalVolumeGridSortOrder,
						V17.MethodBuilderEntity.TotalVolumeGridSortOrder>();
				// AfterMap calls FixOldConversionIssues with the V16 source and the fully
				// populated V17 method, so the fix-ups see every nested object the mapper created.
				c.CreateMap<V16.MethodBuilderEntity.Method, V17.MethodBuilderEntity.Method>()
						.Include<
								V16.MethodBuilderEntity.Immobilization.ImmobilizationMethod,
								V17.MethodBuilderEntity.Immobilization.ImmobilizationMethod>()
						.AfterMap(FixOldConversionIssues);

				c.CreateMap<
						V16.MethodBuilderEntity.Immobilization.ImmobilizationStepType,
						V17.MethodBuilderEntity.Immobilization.ImmobilizationStepType>();
				c.CreateMap<
					V16.MethodBuilderEntity.Immobilization.AssayStepImmobilization,
					V17.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();
				c.CreateMap<V16.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, V17.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
						.Include<
								V16.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand,
								V17.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
						.Include<
								V16.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand,
								V17.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand>()
						.Include<
								V16.MethodBuilderEntity.Immobilization.LigandTestInjectCommand,
								V17.MethodBuilderEntity.Immobilization.LigandTestInjectCommand>()
						.Include<
								V16.MethodBuilderEntity.Immobilization.WashImmobilizationCommand,
								V17.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();
				c.CreateMap<
						V16.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate,
						V17.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();
				c.CreateMap<
					V16.MethodBuilderEntity.Immobilization.ImmobilizationMethod,
					V17.MethodBuilderEntity.Immobilization.ImmobilizationMethod>()
					.AfterMap(FixOldConversionIssues);
				c.CreateMap<
						V16.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand,
						V17.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>();
				c.CreateMap<
						V16.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand,
						V17.MethodBuilderEntity.Immobilization.LigandAimForImmobilizationCommand>();
				c.CreateMap<
						V16.MethodBuilderEntity.Immobilization.LigandTestInjectCommand,
						V17.MethodBuilderEntity.Immobilization.LigandTestInjectCommand>();
				c.CreateMap<
						V16.MethodBuilderEntity.Immobilization.WashImmobilizationCommand,
						V17.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();
				c.CreateMap<
						V16.MethodBuilderEntity.CycleRunList.CycleRunListSettings,
						V17.MethodBuilderEntity.CycleRunList.CycleRunListSettings>();
				c.CreateMap<
						V16.MethodBuilderEntity.CycleRunList.ColumnDefinition,
						V17.MethodBuilderEntity.CycleRunList.ColumnDefinition>();
				c.CreateMap<V16.MethodBuilderEntity.Commands.AbaCommand, V17.MethodBuilderEntity.Commands.AbaCommand>();
				// GeneralCommand is mapped as a subtype of AnalyteCommand as well as of
				// BaseCommand.
				c.CreateMap<V16.MethodBuilderEntity.Commands.AnalyteCommand, V17.MethodBuilderEntity.Commands.AnalyteCommand>()
						.Include<
								V16.MethodBuilderEntity.Commands.GeneralCommand,
								V17.MethodBuilderEntity.Commands.GeneralCommand>();
				c.CreateMap<V16.MethodBuilderEntity.Commands.CaptureCommand, V17.MethodBuilderEntity.Commands.CaptureCommand>();
				c.CreateMap<
						V16.MethodBuilderEntity.Commands.CarryOverCommand,
						V17.MethodBuilderEntity.Commands.CarryOverCommand>();
				c.CreateMap<V16.MethodBuilderEntity.Commands.VariableValueType, V17.MethodBuilderEntity.Commands.VariableValueType>();
				c.CreateMap<V16.MethodBuilderEntity.Commands.CustomVariable, V17.MethodBuilderEntity.Commands.CustomVariable>();
				c.CreateMap<V16.MethodBuilderEntity.Commands.DualCommand, V17.MethodBuilderEntity.Commands.DualCommand>();
				c.CreateMap<V16.MethodBuilderEntity.Commands.DualPartACommand, V17.MethodBuilderEntity.Commands.DualPartACommand>();
				c.CreateMap<V16.MethodBuilderEntity.Commands.EnhancementCommand, V17.MethodBuilderEntity.Commands.EnhancementCommand>();
				c.CreateMap<V16.MethodBuilderEntity.Commands.GeneralCommand, V17.MethodBuilderEntity.Commands.GeneralCommand>();
				c.CreateMap<V16.MethodBuilderEntity.Commands.RegenerationCommand, V17.MethodBuilderEntity.Commands.RegenerationCommand>();
				c.CreateMap<V16.MethodBuilderEntity.Commands.EjectTrayCommand, V17.MethodBuilderEntity.Commands.EjectTrayCommand>();
				c.CreateMap<V16.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, V17.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>();
				c.CreateMap<V16.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, V17.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>();
				c.CreateMap<V16.MethodBuilderEntity.Commands.WaitCommand, V17.MethodBuilderEntity.Commands.WaitCommand>();
				c.CreateMap<V16.MethodBuilderEntity.Commands.WashCommand, V17.MethodBuilderEntity.Commands.WashCommand>()
						.ForMember(
							dest => dest.FlowPathValue,
							opts => opts.MapFrom((src, dest) => CreateEmptyFlowPathValueArray(src)));
			});

			// Throws if any destination member of a registered map has neither a matching source
			// member nor an explicit MapFrom, which is why the two replaced members above need
			// resolvers.
			config.AssertConfigurationIsValid();

			// Configuration is complete here; the mapper is kept for the life of the process.
			return config.CreateMapper();
		}

		/// <summary>
		/// The settings argument is ignored; the parameter only matches the shape of the MapFrom
		/// resolver.
		/// </summary>
		private static List<V17.PositioningEntity.Positions.HotelPosition> CreateEmptyExcludePositionsList(V16.PositioningEntity.PositioningSettings _)
		{
			return new List<V17.PositioningEntity.Positions.HotelPosition>();
		}

		/// <summary>
		/// Returns the V16 type on purpose, so the value still passes through the registered
		/// FlowPathValue map before it lands on the V17 command.
		/// </summary>
		private static V16.MethodBuilderEntity.FlowPathValue CreateEmptyFlowPathValueArray(V16.MethodBuilderEntity.Commands.WashCommand _)
		{
			return new V16.MethodBuilderEntity.FlowPathValue(Array.Empty<int>());
		}

		/// <summary>
		/// Only widens the destination to Method so the immobilization map shares the same fix-ups.
		/// </summary>
		private static void FixOldConversionIssues(
			V16.MethodBuilderEntity.Immobilization.ImmobilizationMethod source,
			V17.MethodBuilderEntity.Immobilization.ImmobilizationMethod method)
		{
			FixOldConversionIssues(source, (V17.MethodBuilderEntity.Method)method);
		}

		/// <summary>
		/// Operates on the mapped destination only; source is accepted to match the AfterMap
		/// signature. Each collection is reassigned to a List copy of itself, so null stays null
		/// and a non-null value becomes a List whatever collection type the mapper produced.
		/// </summary>
		private static void FixOldConversionIssues(V16.MethodBuilderEntity.Method source, V17.MethodBuilderEntity.Method method)
		{
			//
			// Concentration Unit Settings
			//

			method.ConcentrationUnitSettings = method.ConcentrationUnitSettings == null ? null : method.ConcentrationUnitSettings.ToList();

			//
			// Flow Cells as column arrays
			//
			method.ReferenceFlowCells = method.ReferenceFlowCells == null ? null : method.ReferenceFlowCells.ToList();
			// A copy, not the same instance: changes to the new list do not reach the collection
			// the mapper assigned.
			method.UseFlowCells = method.UseFlowCells == null ? null : method.UseFlowCells.ToList();

			//
			// Assay Step
			//

			IEnumerable<V17.MethodBuilderEntity.AssayStep> rootAssaySteps = MapRecursively(
				EmptyIfNull(method.AssaySteps?.StepList),
				step => EmptyIfNull(step?.ChildSteps?.StepList));
			// Filters the flattened list, so immobilization steps nested under ChildSteps are
			// found as well as top-level ones.
			IEnumerable<V17.MethodBuilderEntity.Immobilization.AssayStepImmobilization> rootImmobilizationSteps =
				rootAssaySteps.OfType<V17.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();
			// Walks the alternatives of each immobilization step to any depth; the result also
			// contains the starting steps themselves.
			IEnumerable<V17.MethodBuilderEntity.Immobilization.AssayStepImmobilization> immobilizationSteps = MapRecursively(
				rootImmobilizationSteps,
				step => EmptyIfNull(step.AssayStepImmobilizationAlternatives));

			// immobilizationSteps is already a List, so reassigning alternatives here does not
			// change which steps are visited.
			foreach (V17.MethodBuilderEntity.Immobilization.AssayStepImmobilization imobilizationStep in immobilizationSteps)
			{
				imobilizationStep.AssayStepImmobilizationAlternatives =
						imobilizationStep.AssayStepImmobilizationAlternatives == null
								? null
								: imobilizationStep.AssayStepImmobilizationAlternatives.ToList();
			}

			// It's possible duplicates exist.
			List<V17.MethodBuilderEntity.AssayStep> assaySteps =
				rootAssaySteps
					.Concat(immobilizationSteps)
					.Distinct()
					.ToList();

			//
			// Base Commands
			//

			List<V17.MethodBuilderEntity.BaseCommand> commands = assaySteps
					.SelectMany(
						step => MapRecursively(
							EmptyIfNull(step.CycleTemplate?.CommandList),
							cmd => EmptyIfNull(cmd.ChildCommands)))
					.ToList();

			// Commands are not deduplicated, so a command reached through two steps is converted
			// twice; a second ToList on the list already set here gives an equal copy.
			foreach (V17.MethodBuilderEntity.BaseCommand command in commands)
			{
				command.ChildCommands = command.ChildCommands == null ? null : command.ChildCommands.ToList();
			}

			//
			// HACKS
			//

			foreach (V17.MethodBuilderEntity.Immobilization.WashImmobilizationCommand command in commands.OfType<
					V17.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>())
			{
				// Rebuilds each wash immobilization command's flow path as a new V17 FlowPathValue
				// over an array copy of its FlowCellsInOrder.
				command.FlowPathValue = new V17.MethodBuilderEntity.FlowPathValue(
					command.FlowPathValue.FlowCellsInOrder.ToArray());
			}

			//
			// Cycle Datas
			//

			foreach (V17.MethodBuilderEntity.CommandCycleData cmd in assaySteps
						.SelectMany(
							step => EmptyIfNull(step.CycleRunCollection)
									.SelectMany(c => c.CycleDataRow.CycleInstances))
						.SelectMany(
							instance => MapRecursively(
								EmptyIfNull(
									instance.CycleDataRow?.CommandCycleDataList),
								cd => EmptyIfNull(cd.ChildCommandCycleDataList)))
						.Distinct()
						.ToList())
			{
				// The query above is materialized with ToList before this loop, so reassigning
				// child lists cannot disturb the enumeration that produced them.
				cmd.ChildCommandCycleDataList = cmd.ChildCommandCycleDataList == null ? null : cmd.ChildCommandCycleDataList.ToList();
			}
		}

		/// <summary>
		/// Lets optional collections join the LINQ chains above without separate null checks.
		/// </summary>
		private static IEnumerable<T> EmptyIfNull<T>(IEnumerable<T> items)
		{
			return items ?? Enumerable.Empty<T>();
		}

		// Flattens the items and all of their descendants into a single list.
		private static IEnumerable<T> MapRecursively<T>(IEnumerable<T> items, Func<T, IEnumerable<T>> recursive)
		{
			// Built eagerly, so callers can enumerate the result several times without repeating
			// the walk.
			List<T> flattened = new List<T>();
			// An explicit stack gives a depth-first walk without recursion, so deep trees cannot
			// overflow the call stack.
			Stack<T> stack = new Stack<T>();

			// Roots are pushed in order and popped in reverse: for roots [A, B] where A has child
			// A1, the output is B, A, A1.
			foreach (T item in items)
			{
				stack.Push(item);
			}

			while (stack.Count > 0)
			{
				T item = stack.Pop();
				// No visited set: an item reachable along two paths is added once per path, which
				// is why callers apply Distinct where that matters.
				flattened.Add(item);

				// The callback must not return null; callers wrap it in EmptyIfNull.
				foreach (T child in recursive(item))
				{
					stack.Push(child);
				}
			}

			// Contains each root and every descendant, in the stack's pop order rather than source
			// order.
			return flattened;
		}
	}
}
