/*
 * Resolves positioning groups like the series-1 retriever, but classifies by command type alone.
 * Capture commands share default-name groups. All other commands get a new group per request,
 * named from the command type and its NameIdentifier. Mix and flanking rows use fixed names and
 * directions whatever the command. Only mix, predip, General and flanking rows are handled, and
 * every other row type throws.
 */
namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
    using System;
    using System.Collections.Generic;
    using Solrato.Platform20.Common.MethodBuilderModel.Models;
    using Solrato.Platform20.Common.Positioning;
    using Solrato.Platform20.Common.Resources;

    /// <summary>
    /// Provides a PositioningGroup for the new MethodBorwser
    /// </summary>
    public sealed class MethodBuilderSeries8PositioningGroupRetriever : IPositioningGroupRetriever
    {
        private const string MixSolution = "MixSolution";
        private const string MixPosition = "EmptyMix";

        private static HashSet<CommandType> DefaultGroupedGroupTypes { get; } = new HashSet<CommandType>
        {
            // For these commands the PositioningGroup is too unpredictable, so we allow regrouping
            CommandType.Capture
        };

        /// <summary>
        /// Commands that fill from the first position. All other commands use
        /// BottomRight.
        /// </summary>
        private static HashSet<CommandType> BottomLeftTypes { get; } = new HashSet<CommandType>
        {
            CommandType.Aba,
            CommandType.Analyte,
            CommandType.Dual
        };

        private static HashSet<CommandType> PooledTypes { get; } = new HashSet<CommandType>
        {
            // For these commands the PositioningGroup is too unpredictable, so we allow regrouping
            CommandType.Capture
        };

        /// <summary>
        /// Predip is in BottomLeftTypes, but its predip rows are forced to
        /// BottomRight.
        /// </summary>
        private static HashSet<CommandType> PredipAlwaysOnRightPlate { get; } = new HashSet<CommandType>();

        private static HashSet<CommandType> CommandsThatNeverHavePositioningGroup { get; } = new HashSet<CommandType>();

        /// <inheritdoc />
        public PositioningGroup GetPositioningGroup(PositioningGroupParameters parameters)
        {
            if (CommandsThatNeverHavePositioningGroup.Contains(parameters.Command.CommandType))
            {
                return null;
            }

            // grouped decides between sharing a default-name group and creating a new one per
            // call, for both predip and General rows.
            var grouped = DefaultGroupedGroupTypes.Contains(parameters.Command.CommandType);
            // pooled is passed only for General rows, as their second argument. It is true for
            // Capture and false otherwise, while predip groups always pass true.
            var pooled = PooledTypes.Contains(parameters.Command.CommandType);
            // Aba, Analyte and Dual fill BottomLeft, and Capture and any unlisted type fill
            // BottomRight.
            var direction = BottomLeftTypes.Contains(parameters.Command.CommandType)
                          ? PositioningDirection.BottomLeft
                          : PositioningDirection.BottomRight;
            // Only predip rows use this value. A type in PredipAlwaysOnRightPlate is moved to
            // BottomRight for its predip rows, while its General rows keep direction.
            var predipDirection = PredipAlwaysOnRightPlate.Contains(parameters.Command.CommandType)
                          ? PositioningDirection.BottomRight
                          : direction;

            var name = PositioningGroupsBusiness.GetDefaultGroupName(parameters.Command.CommandType);
            // For an Analyte command with NameIdentifier 3, prefix is "NewGroupAnalyte3" and name
            // is "AnalyteDefaultGroup".
            var prefix = PositioningGroupsBusiness.GetPerCommandGroupName(parameters.Command.CommandType, parameters.Command.NameIdentifier);

            switch (parameters.RowType)
            {
                // Mix solution and empty mix groups ignore the computed direction: the solution
                // always fills BottomLeft and the empty positions BottomRight.
                case PositionGroupType.MixSolution:
                    {
                        return parameters.Settings.GetOrCreateGroup(
                            MixSolution,
                            true,
                            PositioningDirection.BottomLeft,
                            PositioningGroupType.MixWith);
                    }

                case PositionGroupType.MixPosition:
                    {
                        return parameters.Settings.GetOrCreateGroup(
                            MixPosition,
                            false,
                            PositioningDirection.BottomRight,
                            PositioningGroupType.EmptyMix);
                    }

                case PositionGroupType.GeneralPredip:
                case PositionGroupType.MixSolutionPredip:
                    {
                        // The two predip row kinds stay apart through their group types, Predip
                        // versus PredipMixSolution, even though they are built the same way.
                        var type = parameters.RowType == PositionGroupType.GeneralPredip
                                 ? PositioningGroupType.Predip
                                 : PositioningGroupType.PredipMixSolution;

                        // A Capture command gets or creates "CaptureDefaultGroup". Other commands
                        // get a new group per call from their per-command prefix.
                        if (grouped)
                        {
                            return parameters.Settings.GetOrCreateGroup(
                                name,
                                true,
                                predipDirection,
                                type);
                        }

                        return parameters.Settings.CreateNewGroupWithPrefix(
                            prefix,
                            true,
                            predipDirection,
                            type);
                    }

                // For example, Capture gives GetOrCreateGroup("CaptureDefaultGroup", true,
                // BottomRight, Capture). Analyte with NameIdentifier 3 gives
                // CreateNewGroupWithPrefix("NewGroupAnalyte3", false, BottomLeft, Analyte).
                case PositionGroupType.General:
                    {
                        if (grouped)
                        {
                            return parameters.Settings.GetOrCreateGroup(
                                name,
                                pooled,
                                direction,
                                PositioningGroupsBusiness.GetGeneralPositioningGroupTypeForCommand(
                                    parameters.Command,
                                    parameters.Step.AssayStepType));
                        }

                        return parameters.Settings.CreateNewGroupWithPrefix(
                            prefix,
                            pooled,
                            direction,
                            PositioningGroupsBusiness.GetGeneralPositioningGroupTypeForCommand(
                                parameters.Command,
                                parameters.Step.AssayStepType));
                    }

                // Both flanking row kinds share one group. Its name is the same string the
                // series-1 retriever uses for non-filling steps.
                case PositionGroupType.FlankingSolution:
                case PositionGroupType.FlankingSolutionPredip:
                    {
                        return parameters.Settings.GetOrCreateGroup(
                            "FlankingSolutionGroup",
                            true,
                            PositioningDirection.BottomRight,
                            PositioningGroupType.AbaFlankingSolution);
                    }

                // DepositionSolution, ElutionSolution, WashSolution, ReturnPosition and
                // GeneralPolyPart fall through to here, although the series-1 retriever handles
                // them.
                default:
                    {
                        throw new ArgumentOutOfRangeException(
                            nameof(parameters),
                            "The given PositionGroupType is not handled by this PositioningGroupProvider");
                    }
            }
        }
    }
}
