/*
 * Wraps a method's positioning settings as observable values and drives group listing, ordering,
 * exclusion, locking and unlocking of hotel positions. Each setting is built with RepositoryValue
 * plus a listener, so a settings change or any mutating action ends in RunPositioning, which
 * prunes unreferenced groups, clears the selection and asks the positioning handler to recompute.
 * Groups are rebuilt on every read by scanning all steps' commands for references to each group,
 * and groups with no subgroups are hidden. When the method is GxP published, exclude, include and
 * unlock refuse with GxPRelatedIssues and change nothing if a position is used in a locked assay
 * step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Patterns.Values;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;

namespace Solrato.Platform20.Control.MethodBuilderModel.PosSettings
{
    public sealed class PositioningSettingsModel : IPositioningGroupMover, IRepositioner, IMethodWidePositioningSettingsModel, IColorsProvider, IPositioningSettingsModel
    {
        public PositioningSettingsModel(Method method, IPositioningHandler positioningHandler,
            ISelectionHandler<HotelPosition> selection, IGroupColorProvider colorProvider, bool isGxpPublished)
        {
            var settings = method.PositioningSettings;
            KeepSeriesTogether = RepositoryValue.Create(settings,
                s => s.PreventSplitOfConcentrationSeries,
                (s, v) => s.PreventSplitOfConcentrationSeries = v)
                .WithListener(OnValueChange);

            PlaceSeriesInOwnColumnOrRow = RepositoryValue.Create(settings,
                s => s.PositionSeriesInDifferentRowsOrColumns,
                (s, v) => s.PositionSeriesInDifferentRowsOrColumns = v)
                .WithListener(OnValueChange);

            // The getter reads MaximizeTrayUsage, but the setter writes FullPlateStrategy, where
            // true maps to ContinueWithOtherPlateInSameTray and false to
            // ContinueWithSamePlatePositionInNextTray.
            MaximizeUsage = RepositoryValue.Create(settings,
                s => s.MaximizeTrayUsage,
                (s, v) => s.FullPlateStrategy = v ? FullPlateStrategy.ContinueWithOtherPlateInSameTray : FullPlateStrategy.ContinueWithSamePlatePositionInNextTray)
                .WithListener(OnValueChange);

            VialRowDirection = RepositoryValue.Create(settings,
                s => s.VialRowDirection,
                (s, v) => s.VialRowDirection = v)
                .WithListener(OnValueChange);

            PositioningMode = RepositoryValue.Create(settings,
                s => s.PositioningMode,
                (s, v) => s.PositioningMode = v)
                .WithListener(OnValueChange);

            Method = method;

            PositioningHandler = positioningHandler ?? throw new ArgumentNullException(nameof(positioningHandler));
            Selection = selection ?? throw new ArgumentNullException(nameof(selection));
            ColorProvider = colorProvider ?? throw new ArgumentNullException(nameof(colorProvider));
            IsGxpPublished = isGxpPublished;

            // Decided once from the runtime type: an ImmobilizationMethod gives Immobilization,
            // any other method gives MethodBuilder.
            MethodType = method is ImmobilizationMethod ? MethodType.Immobilization : MethodType.MethodBuilder;
            // Unlike the other settings, this one listens with OnNumberOfTraysChanged, so
            // positions in trays beyond the new count are unlocked before positioning reruns.
            DefinedNumberOfTrays = RepositoryValue.Create(settings,
               s => s.DefinedNumberOfTrays,
               (s, v) => s.DefinedNumberOfTrays = v)
               .WithListener(OnNumberOfTraysChanged);
        }

        public IValue<bool> KeepSeriesTogether { get; }
        public IValue<bool> PlaceSeriesInOwnColumnOrRow { get; }
        public IValue<bool> MaximizeUsage { get; }
        public IValue<int> DefinedNumberOfTrays { get; }
        public IValue<PositioningVialRowDirection> VialRowDirection { get; }
        public IValue<PositioningMode> PositioningMode { get; }

        public MethodType MethodType { get; }

        /// <summary>
        /// Read live from the hotel, so it follows the current tray count rather than a value
        /// captured at construction.
        /// </summary>
        public int MaxNumberOfTrays => Method.Hotel.Trays.Count;
        public IEnumerable<HotelPosition> CurrentSelectedHotelPositions => Selection.CurrentSelection;
        /// <summary>
        /// The Any check makes an empty selection report false, since All over an empty sequence
        /// would be true.
        /// </summary>
        public bool AllSelectedPositionsAreExcluded => CurrentSelectedHotelPositions.Any() && CurrentSelectedHotelPositions.All(Settings.IsPositionExcluded);
        private Method Method { get; }
        private IPositioningHandler PositioningHandler { get; }
        public ISelectionHandler<HotelPosition> Selection { get; }
        public IGroupColorProvider ColorProvider { get; }
        public bool IsGxpPublished { get; }

        /// <summary>
        /// A new list of models is built on every access, in Settings.Groups order, with colors
        /// computed per group; groups that no visible command slot references produce no subgroups
        /// and are dropped.
        /// </summary>
        public IEnumerable<PositioningGroupModel> Groups => Settings.Groups
            .Select(g => new PositioningGroupModel(g, GetColors(g), this, this, this, Subgroups(g)))
            .Where(g => g.Subgroups.Any())
            .ToList();

        /// <summary>
        /// Yields one subgroup per command slot that points at the group, so a single command
        /// referencing the group in two slots gives two subgroups; a null group gives none.
        /// </summary>
        private IEnumerable<PositioningSubgroupModel> Subgroups(PositioningGroup group)
        {
            if (group == null)
                return Enumerable.Empty<PositioningSubgroupModel>();

            var result = new List<PositioningSubgroupModel>();

            foreach (var step in Method.AllStepsRecursively())
            {
                foreach (var command in step.CycleTemplate.FetchCommandsAndChildCommands())
                {
                    // Only leaf commands are considered; a parent command's slots are represented
                    // by its children.
                    if (command.ChildCommands.Count > 0) continue;
                    // A poly-part command is skipped when its part index is not below its part
                    // count, e.g. with NumberOfInjectionParts 2, parts 0 and 1 are kept and part 2
                    // is skipped.
                    if (command is PolyPartCommand polyPartCommand && polyPartCommand.NumberOfInjectionParts <= (int)polyPartCommand.InjectionPart) continue;
                    // Wash commands that use the running buffer and all carry-over commands never
                    // contribute subgroups.
                    if (command is WashCommand { UseRunningBuffer: true }) continue;
                    if (command is CarryOverCommand) continue;

                    if (command.MixSolutionGroup == group)
                        result.Add(CreateSubgroupModel(PositionGroupType.MixSolution, command, step));
                    if (command.MixWellGroup == group)
                        result.Add(CreateSubgroupModel(PositionGroupType.MixPosition, command, step));
                    if (command.PositioningGroup == group)
                        result.Add(CreateSubgroupModel(PositionGroupType.General, command, step));
                    if (command.PredipMixSolutionGroup == group)
                        result.Add(CreateSubgroupModel(PositionGroupType.MixSolutionPredip, command, step));
                    // For an AbaCommand the predip slot is reported as FlankingSolutionPredip;
                    // only other command types report PredipGroup as GeneralPredip.
                    if (command is AbaCommand aba)
                    {
                        if (aba.FlankingSolutionGroup == group)
                            result.Add(CreateSubgroupModel(PositionGroupType.FlankingSolution, command, step));
                        if (aba.PredipGroup == group)
                            result.Add(CreateSubgroupModel(PositionGroupType.FlankingSolutionPredip, command, step));
                    }
                    else if (command.PredipGroup == group)
                        result.Add(CreateSubgroupModel(PositionGroupType.GeneralPredip, command, step));

                    if (command is InjectAndEluteCommand injectAndElute)
                    {
                        if (injectAndElute.WashSolutionGroup == group)
                            result.Add(CreateSubgroupModel(PositionGroupType.WashSolution, command, step));
                        if (injectAndElute.ElutionSolutionGroup == group)
                            result.Add(CreateSubgroupModel(PositionGroupType.ElutionSolution, command, step));
                        if (injectAndElute.DepositionSolutionGroup == group)
                            result.Add(CreateSubgroupModel(PositionGroupType.DepositionSolution, command, step));
                        if (injectAndElute.ReturnPositionGroup == group)
                            result.Add(CreateSubgroupModel(PositionGroupType.ReturnPosition, command, step));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The subgroup's value is wired to OnValueChange, so reassigning the command slot to
        /// another group reruns positioning.
        /// </summary>
        private PositioningSubgroupModel CreateSubgroupModel(PositionGroupType type, BaseCommand command, AssayStep step)
        {
            var groupName = GetCommandNameForGroup(command);
            var value = new PositioningGroupValue(command, type).WithListener(OnValueChange);
            return
                new PositioningSubgroupModel(value, type, groupName, step.Name, command.CommandType);
        }

        /// <summary>
        /// Poly-part commands get their InjectionPartName in parentheses, dual-part commands their
        /// InjectionPart value; other commands use the plain name.
        /// </summary>
        private static string GetCommandNameForGroup(BaseCommand command)
        {
            if (command is PolyPartCommand ppc)
                return command.Name + " (" + ppc.InjectionPartName + ")";
            if (command is DualPartCommand dpc)
                return command.Name + " (" + dpc.InjectionPart + ")";
            return command.Name;
        }

        private PositioningSettings Settings => Method.PositioningSettings;

        public bool AllSelectedPositionsAreLocked
        {
            get
            {
                if (!CurrentSelectedHotelPositions.Any())
                    return false;

                // True only when the selected positions map to at least one row and every such row
                // is locked; no matching rows gives false.
                var rows = Method.RowsUsingVials(CurrentSelectedHotelPositions.Select(a => new InjectPosition(a))).ToList();
                if (rows.Count > 0)
                    return rows.All(row => row.PositionLocked);

                return false;
            }
        }

        public void RemoveEmptyGroups()
        {
            // Immobilization steps are expanded to themselves plus their alternatives, so a group
            // referenced only by an alternative is kept. Unlike Subgroups, no command is filtered
            // out here, so groups used only by skipped commands stay in the settings while hidden
            // from Groups.
            var allGroups = Method.AllStepsRecursively()
                .SelectMany(s => s is AssayStepImmobilization aI ? aI.AssayStepImmobilizationAlternatives.Cast<AssayStep>().Prepend(aI) : (new[] { s }))
                .SelectMany(s => s.CycleTemplate.FetchCommandsAndChildCommands())
                .SelectMany(c => new[]
                {
                    c.MixSolutionGroup,
                    c.MixWellGroup,
                    c.PositioningGroup,
                    c.PredipGroup,
                    c.PredipMixSolutionGroup,
                    (c as AbaCommand)?.FlankingSolutionGroup,
                    (c as InjectAndEluteCommand)?.WashSolutionGroup,
                    (c as InjectAndEluteCommand)?.ElutionSolutionGroup,
                    (c as InjectAndEluteCommand)?.DepositionSolutionGroup,
                    (c as InjectAndEluteCommand)?.ReturnPositionGroup
                }).Where(g => g != null)
                .Distinct()
                .ToHashSet();

            // Mutates Settings.Groups in place; group order of the survivors is left as it was.
            Settings.Groups.RemoveAll(g => !allGroups.Contains(g));

        }
        public void ResetPositioning()
        {
            // The published flag is passed through, and the custom reagent flask content is only
            // replaced with an empty vial for unpublished methods.
            Method.ResetPositioning(IsGxpPublished);
            if (!IsGxpPublished)
            {
                Method.CustomReagentFlaskContent = new EmptyPositioningVial();
            }

            RunPositioning();
        }
        public PositioningActionResult ExcludePositions(IEnumerable<HotelPosition> positions)
        {
            // The GxP check runs before anything is changed, so a refused call leaves the settings
            // untouched and does not rerun positioning.
            if (OneOrMorePositionIsFromLockedAssayStep(positions))
            {
                return PositioningActionResult.GxPRelatedIssues;
            }

            Settings.ExcludePositions(positions);
            // Rows are unlocked as needed after the exclusion changes, before positioning reruns.
            Method.UnlockRowsIfNecessary();
            RunPositioning();
            return PositioningActionResult.Success;
        }
        public PositioningActionResult IncludePositions(IEnumerable<HotelPosition> positions)
        {
            if (OneOrMorePositionIsFromLockedAssayStep(positions))
            {
                return PositioningActionResult.GxPRelatedIssues;
            }

            Settings.IncludePositions(positions);
            Method.UnlockRowsIfNecessary();
            RunPositioning();
            return PositioningActionResult.Success;
        }

        private bool OneOrMorePositionIsFromLockedAssayStep(IEnumerable<HotelPosition> positions)
        {
            // Unpublished methods never refuse, so this returns false without looking at the
            // positions.
            if (IsGxpPublished)
            {
                return Method.IsAnyPositionUsedInLockedAssayStep(positions.Select(pos => new InjectPosition(pos)));
            }

            return false;
        }

        private void OnNumberOfTraysChanged(int obj)
        {
            // The argument is ignored; the setter has already written the new count, so it is read
            // back from Settings.
            Method.UnlockPositionsInUnselectedNumberOfTrays(Settings.DefinedNumberOfTrays);
            RunPositioning();
        }

        /// <summary>
        /// Generic so one method can serve as listener for bool, int, enum and group values alike;
        /// the value itself is discarded.
        /// </summary>
        private void OnValueChange<T>(T a) => RunPositioning();

        public void RunPositioning()
        {
            // Pruning comes first so the handler never positions a group no command uses; the
            // selection is cleared because the selected positions may no longer match after
            // repositioning.
            RemoveEmptyGroups();
            Selection.ClearSelection();
            PositioningHandler.RunPositioning();
        }
        public MovesPossible GetAvailableMoves(PositioningGroup group)
        {
            var allGroups = Groups.ToList();
            var index = allGroups.FindIndex(g => g.Group == group);

            // With three visible groups, index 0 gives Down, index 1 gives Up and Down, index 2
            // gives Up.
            var result = FromMovingIndex(index, allGroups.Count);
            return result;
        }
        public MovesPossible MoveUp(PositioningGroup group)
        {
            var allGroups = Groups.ToList();
            var index = allGroups.FindIndex(g => g.Group == group);

            // The target is the previous visible group; at the top, Math.Max clamps to the group
            // itself. The returned moves reflect the new order and are computed before positioning
            // reruns.
            Settings.MoveGroupUpAbove(group, allGroups[Math.Max(0, index - 1)].Group);
            var result = GetAvailableMoves(group);
            RunPositioning();
            return result;
        }
        public MovesPossible MoveDown(PositioningGroup group)
        {
            var allGroups = Groups.ToList();
            var index = allGroups.FindIndex(g => g.Group == group);

            // Mirror of MoveUp: the target is the next visible group, and at the bottom Math.Min
            // clamps to the group itself.
            Settings.MoveGroupDownBelow(group, allGroups[Math.Min(allGroups.Count - 1, index + 1)].Group);
            var result = GetAvailableMoves(group);
            RunPositioning();
            return result;
        }

        private MovesPossible FromMovingIndex(int index, int groupCount)
        {
            var result = MovesPossible.None;
            if (index > 0) result |= MovesPossible.Up;
            if (index < groupCount - 1) result |= MovesPossible.Down;
            return result;
        }

        public GroupColors GetColors(PositioningGroup group)
        {
            var controlHandler = new ControlsHandler(Method, false, PositioningHandler);
            // Walks every assay step and its child steps, through their cycle runs to each
            // command's position rows tied to this group, then takes used channels' solution
            // names, deduplicated case-insensitively, maps each to a control type and sorts the
            // distinct types.
            var controls = Method.AssaySteps.SelectMany(a => a.ChildSteps.Prepend(a)).SelectMany(a => a.CycleRunCollection)
                .SelectMany(c => c.CycleDataRow.TotalCommandCycleDataList()).SelectMany(c => CheckPositioningRow(c, group))
                .SelectMany(c => c.Channels).Where(c => c.IsChannelUsed).Select(c => c.SolutionName).Where(c => c != null)
                .Distinct(StringComparer.OrdinalIgnoreCase).Select(sol => controlHandler.ControlTypeFor(sol))
                .Distinct().OrderBy(a => a).ToList();

            return new GroupColors(ColorProvider.GetColorFor(group), controls);
        }

        /// <summary>
        /// Only these five command slots are checked; a command referencing the group in several
        /// slots contributes rows of each matching row type.
        /// </summary>
        private static IEnumerable<ICommandPositionRow> CheckPositioningRow(CommandCycleData arg, PositioningGroup group)
        {
            var used = new HashSet<PositionRowType>();

            if (arg.Command.PositioningGroup == group) used.Add(PositionRowType.Injection);
            if (arg.Command.MixSolutionGroup == group) used.Add(PositionRowType.MixSolution);
            if (arg.Command.MixWellGroup == group) used.Add(PositionRowType.MixPosition);
            if (arg.Command.PredipMixSolutionGroup == group) used.Add(PositionRowType.PredipMixSolution);
            if (arg.Command.PredipGroup == group) used.Add(PositionRowType.Predip);

            return arg.PositionRows.Where(r => used.Contains(r.PositionRowType));
        }

        public void CreateNewGroupForSubGroup(PositioningSubgroupModel subgroup)
        {
            // Mix and return positions map to EmptyMix; TryGetValue falls back to UserCreated for
            // every other subgroup type.
            var map = new Dictionary<PositionGroupType, PositioningGroupType>
            {
                { PositionGroupType.MixPosition, PositioningGroupType.EmptyMix },
                { PositionGroupType.ReturnPosition, PositioningGroupType.EmptyMix },
            };

            // The new group inherits pooling only if the parent both allows and enables it.
            // Subgroup types other than mix or return positions become UserCreated.
            var group = Settings.CreateNewGroupWithPrefix("User Created Group",
                subgroup.ParentGroup.PoolingAllowed && subgroup.ParentGroup.PoolingEnabled,
                subgroup.ParentGroup.PositioningDirection,
                map.TryGetValue(subgroup.GroupType, out var a) ? a : PositioningGroupType.UserCreated
                );
            // Vial affinity is copied after creation since the creation call takes no affinity
            // argument.
            group.VialAffinity = subgroup.ParentGroup.VialAffinity;

            subgroup.SetNewGroup(group);
        }
        public PositioningActionResult LockPositions(IEnumerable<HotelPosition> positions)
        {
            // Each row is locked to the solution position of its channel 1; rows whose channel 1
            // has no position are skipped. First throws InvalidOperationException if a row has no
            // channel numbered 1. No GxP check is made, and the result is always Success.
            foreach (var row in Method.RowsUsingVials(positions.Select(a => new InjectPosition(a))).Where(row => row.Channels.First(c => c.ChannelNumber == 1).SolutionPosition != null))
                row.LockToPosition(row.Channels.First(c => c.ChannelNumber == 1).SolutionPosition);

            RunPositioning();
            return PositioningActionResult.Success;
        }

        public PositioningActionResult UnlockPositions(IEnumerable<HotelPosition> positions)
        {
            if (OneOrMorePositionIsFromLockedAssayStep(positions))
            {
                return PositioningActionResult.GxPRelatedIssues;
            }

            // Rows are found through the vials at the given positions, then enumerated once by
            // whichever branch below runs.
            var result = Method.RowsUsingVials(positions.Select(a => new InjectPosition(a)));

            // In OnlyAutoPositionNewOrChangedRows mode, unlocking also clears the solution positions of every channel,
            // so the rows are placed from scratch. In other modes, the existing positions are kept
            // as a starting point.
            if (Settings.PositioningMode == Solrato.Platform20.Common.Positioning.PositioningMode.OnlyAutoPositionNewOrChangedRows)
            {
                foreach (var row in result)
                {
                    foreach (var channel in row.Channels)
                        channel.SolutionPosition = null;
                    // The imported flag is cleared together with the lock in both branches, so the
                    // row is treated as freely placeable.
                    row.PositionLocked = false;
                    row.IsImportedPosition = false;
                }
            }
            else
            {
                foreach (var row in result)
                {
                    row.PositionLocked = false;
                    row.IsImportedPosition = false;
                }
            }

            RunPositioning();
            return PositioningActionResult.Success;
        }

        public bool GroupHasTwoOrMoreLockedPositionsWithSameContent(PositioningGroup group)
        {
            // Only locked rows on plates (Bottle None) are counted, grouped by position. Each position
            // contributes the content of its first row.
            var pos = Method.GetAllPositionRowsFromGroupWithoutVolume(group).Select(s => s.Item2).
               Where(r => r.LockedPosition && r.InjectPosition != null && r.InjectPosition.Bottle == Bottle.None).
               GroupBy(r => r.InjectPosition).ToList();

            // Each locked position contributes the content of its first row; the set below keeps
            // one entry per content as RowContent equality judges it.
            var content = pos.Select(r => new RowContent(r.First().Vials)).ToList();
            var locked = new HashSet<RowContent>();
            foreach (var c in content)
            {
                locked.Add(c);
            }

            var lockedPositions = pos.Select(s => s.Key?.HotelPosition).Where(s => s != null);
            // True when some content repeats, e.g. three locked positions holding A, A and B give
            // a set of 2 against 3; a published method whose locked positions sit in a locked
            // assay step still gives false.
            return locked.Count < content.Count && !OneOrMorePositionIsFromLockedAssayStep(lockedPositions);
        }

        public PositioningActionResult UnlockPositionsForGroup(PositioningGroup group)
        {
            // Uses the same filter as the duplicate check, so only locked plate positions of the
            // group are collected, each hotel position once.
            var lockedPositions = Method.GetAllPositionRowsFromGroupWithoutVolume(group).Select(s => s.Item2).
                Where(r => r.LockedPosition && r.InjectPosition != null && r.InjectPosition.Bottle == Bottle.None).
                Select(pos => pos.InjectPosition.HotelPosition).Where(pos => pos != null).Distinct();

            // Going through UnlockPositions keeps the GxP refusal and the mode-dependent clearing
            // of channel positions.
            return UnlockPositions(lockedPositions);
        }
    }
}
