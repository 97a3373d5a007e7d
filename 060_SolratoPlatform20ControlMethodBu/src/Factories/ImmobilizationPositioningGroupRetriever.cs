/*
 * Picks or creates positioning groups for immobilization commands according to the row type and
 * the command's type. Ligand injects always get a fresh group prefixed "Ligand", and mix positions
 * always get a fresh "MixWell" group. Solution-based rows first reuse a group already attached to
 * a command in the step's cycle template whose id is the solution name followed by an integer.
 * Failing that, they create a new group whose index is taken from a matching group in the
 * settings, or is one past the highest index among the accepted types. Every group this class
 * creates uses the direction passed to the constructor.
 */
using System;
using System.Linq;

using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
    /// <summary>
    /// Class that knows how to get and create positioning groups for immobilization purposes
    /// </summary>
    /// <seealso cref="IPositioningGroupRetriever" />
    public sealed class ImmobilizationPositioningGroupRetriever : IPositioningGroupRetriever
    {
        private PositioningDirection AllGroupsPositioningDirection
        {
            get;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImmobilizationPositioningGroupRetriever" /> class.
        /// </summary>
        /// <param name="allGroupsPositioningDirection">The positioning direction for all groups.</param>
        public ImmobilizationPositioningGroupRetriever(PositioningDirection allGroupsPositioningDirection)
        {
            AllGroupsPositioningDirection = allGroupsPositioningDirection;
        }

        /// <summary>
        /// Gets the positioning group settings for the specified parameters.
        /// </summary>
        /// <param name="parameters">The positioning group parameters.</param>
        /// <returns>
        /// The positioning-group
        /// </returns>
        public PositioningGroup GetPositioningGroup(PositioningGroupParameters parameters)
        {
            var settings = parameters.Settings;
            var command = parameters.Command;
            var rowType = parameters.RowType;

            switch (rowType)
            {
                case PositionGroupType.General:
                    switch (command.CommandType)
                    {
                        // For any command that is not a BaseImmobilizationCommand, the `as` cast
                        // yields null, the comparison is false, and the command falls through to
                        // the default case.
                        case CommandType.Analyte when (command as BaseImmobilizationCommand)?.CommandImmobilizationType == CommandTypeImmobilization.LigandInject:
                            return settings.CreateNewGroupWithPrefix(
                                "Ligand",
                                false,
                                AllGroupsPositioningDirection,
                                PositioningGroupType.Ligand);
                        case CommandType.ImmobilizationLigandAimForInject:
                        case CommandType.ImmobilizationLigandTestInjection:
                            // Aim-for and test injections reuse or create groups of type Ligand
                            // and match only existing Ligand groups.
                            return GetGroupForSolutionOrCreate(
                                settings,
                                command.SolutionName,
                                parameters.Step,
                                PositioningGroupType.Ligand,
                                new[] { PositioningGroupType.Ligand });
                        default:
                            // The new group's type comes from PositioningGroupsBusiness. Existing
                            // groups match only when they are General; listing General twice
                            // behaves the same as listing it once.
                            return GetGroupForSolutionOrCreate(
                                settings,
                                command.SolutionName,
                                parameters.Step,
                                PositioningGroupsBusiness.GetGeneralPositioningGroupTypeForCommand(
                                    command,
                                    parameters.Step.AssayStepType),
                                new[] { PositioningGroupType.General, PositioningGroupType.General });
                    }

                case PositionGroupType.MixSolution:
                    // Mix solution rows are keyed by command.MixSolution rather than by
                    // SolutionName, but otherwise follow the same reuse-or-create rule.
                    return GetGroupForSolutionOrCreate(
                        settings,
                        command.MixSolution,
                        parameters.Step,
                        PositioningGroupsBusiness.GetGeneralPositioningGroupTypeForCommand(
                            command,
                            parameters.Step.AssayStepType),
                        new[] { PositioningGroupType.General, PositioningGroupType.General });
                case PositionGroupType.MixPosition:
                    // Mix wells are never reused: each call creates a new group.
                    return settings.CreateNewGroupWithPrefix(
                        "MixWell",
                        false,
                        AllGroupsPositioningDirection,
                        PositioningGroupType.EmptyMix);
                default:
                    // Any other row type throws, including ReturnPosition.
                    throw new ArgumentException("Invalid group type for this position group retriever.");
            }
        }

        private PositioningGroup GetGroupForSolutionOrCreate(PositioningSettings settings, string solution,
            AssayStep step, PositioningGroupType type,
            PositioningGroupType[] types)
        {
            // Searches the positioning, mix solution and mix well groups of every command and
            // child command in the step's cycle template. The rest of the id after the solution
            // prefix must parse as an integer. With solution "Buffer", the id "Buffer2" matches,
            // while "BufferA" and plain "Buffer" do not, because an empty remainder fails
            // TryParse. The first match in enumeration order wins.
            var existingGroup = step.CycleTemplate.FetchCommandsAndChildCommands()
                .SelectMany(cmd => new[] { cmd.PositioningGroup, cmd.MixSolutionGroup, cmd.MixWellGroup })
                .Where(g => g != null)
                .Where(g => types.Contains(g.GroupType))
                .Where(g => g.GroupId.StartsWith(solution, StringComparison.Ordinal)
                    && int.TryParse(g.GroupId.Substring(solution.Length), out _))
                .ToList();
            if (existingGroup.Count > 0)
            {
                return existingGroup[0];
            }

            // The index is computed against the settings before the new group is added to them.
            var index = GetGroupIndexForSolution(settings, solution, types);
            var result = settings.CreateNewGroupWithPrefix(
                solution,
                true,
                AllGroupsPositioningDirection,
                type);
            result.GroupIndex = index;
            return result;
        }

        private static int GetGroupIndexForSolution(PositioningSettings settings, string solution,
            PositioningGroupType[] types)
        {
            // This search looks at groups of any type in the settings and uses the same
            // solution-prefix-plus-integer rule. A new group for a solution that already has one
            // therefore shares that group's index.
            var existingGroup = settings.Groups
                .Where(g => g.GroupId.StartsWith(solution, StringComparison.Ordinal)
                    && int.TryParse(g.GroupId.Substring(solution.Length), out _)).ToList();
            if (existingGroup.Count > 0)
            {
                return existingGroup[0].GroupIndex;
            }

            var groups = settings.Groups.Where(g => types.Contains(g.GroupType)).ToList();
            // If no group matched, the index is one past the highest index among the accepted
            // types, or 0 when none exist. For example, existing indices 0 and 3 give 4.
            return groups.Count > 0 ? groups.Max(g => g.GroupIndex) + 1 : 0;
        }
    }
}
