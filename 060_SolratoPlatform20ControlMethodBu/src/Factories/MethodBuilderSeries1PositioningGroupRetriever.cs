/*
 * Maps a command in an assay step and a requested row type to a group in the method's
 * PositioningSettings. The command is first classified as analyte-like (Analyte, Dual, Aba), and
 * the step as a filling step (Immobilization or Conditioning). From that it derives a direction, a
 * default group name and a name prefix, then switches on the row type. Groups that commands share
 * are fetched or created by name through GetOrCreateGroup. Groups that must be distinct per call
 * come from CreateNewGroupWithPrefix. Any row type not listed throws.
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
    public sealed class MethodBuilderSeries1PositioningGroupRetriever : IPositioningGroupRetriever
    {
        /// <summary>
        /// These fixed group names do not depend on the command type, so every command of the
        /// method that requests one of these rows lands in the same named group.
        /// </summary>
        private const string MixSolution = "MixSolution";
        private const string MixPosition = "EmptyMix";
        private const string FlankingSolution = "FlankingSolutionGroup";
        private const string DepositionPosition = "DepositionSolution";
        private const string ElutionPosition = "ElutionSolution";
        private const string WashPosition = "WashSolution";
        private const string ReturnPosition = "EmptyReturnPosition";

        private static HashSet<CommandType> AnalyteLikeCommands { get; } = new HashSet<CommandType>
        {
            CommandType.Analyte,
            CommandType.Dual,
            CommandType.Aba
        };

        private static HashSet<CommandType> CommandsThatShouldBePositionedAfterLastCommand { get; } = new HashSet<CommandType>();

        private static HashSet<AssayStepType> AssayStepsThatAreReagentRackExclusive { get; } = new HashSet<AssayStepType>
        {
            AssayStepType.Immobilization,
            AssayStepType.Conditioning
        };

        private static HashSet<CommandType> CommandsThatNeverHavePositioningGroup { get; } = new HashSet<CommandType>();

        /// <inheritdoc />
        public PositioningGroup GetPositioningGroup(PositioningGroupParameters parameters)
        {
            if (CommandsThatNeverHavePositioningGroup.Contains(parameters.Command.CommandType))
            {
                return null;
            }

            // Analyte-like commands get per-type prefixes for predip rows and solo groups for
            // General rows outside filling steps.
            var analyteLike = AnalyteLikeCommands.Contains(parameters.Command.CommandType);

            // In filling steps every command is treated alike: shared default-name groups, and
            // ImmobilizationInjection for flanking rows.
            var isFillingCommand = AssayStepsThatAreReagentRackExclusive.Contains(parameters.Step.AssayStepType);
            // This gives the same result as isFillingCommand || !analyteLike. Only analyte-like
            // commands outside filling steps use PositioningDirection.BottomLeft.
            var direction = AssayStepsThatAreReagentRackExclusive.Contains(parameters.Step.AssayStepType) || !AnalyteLikeCommands.Contains(parameters.Command.CommandType)
                          ? PositioningDirection.BottomRight
                          : PositioningDirection.BottomLeft;

            // For CommandType.Analyte, name is "AnalyteDefaultGroup" and prefix is
            // "NewGroupAnalyte". The prefix does not contain a command identifier, unlike the
            // per-command names of the series-8 retriever.
            var name = PositioningGroupsBusiness.GetDefaultGroupName(parameters.Command.CommandType);
            var prefix = PositioningGroupsBusiness.GetCommandTypeGroupPrefix(parameters.Command.CommandType);

            switch (parameters.RowType)
            {
                case PositionGroupType.MixSolution:
                    {
                        // Mix rows use the computed direction. An Analyte command in a non-filling
                        // step therefore requests MixSolution with BottomLeft, while a Capture
                        // command requests it with BottomRight.
                        return parameters.Settings.GetOrCreateGroup(
                            MixSolution,
                            true,
                            direction,
                            PositioningGroupType.MixWith);
                    }

                case PositionGroupType.MixPosition:
                    {
                        return parameters.Settings.GetOrCreateGroup(
                            MixPosition,
                            false,
                            direction,
                            PositioningGroupType.EmptyMix);
                    }

                // All three predip row kinds map to one Predip group. For example, two Analyte
                // commands both get or create "NewGroupAnalyte", while a Capture command uses
                // "CaptureDefaultGroup". The direction is always BottomRight here.
                case PositionGroupType.GeneralPredip:
                case PositionGroupType.MixSolutionPredip:
                case PositionGroupType.FlankingSolutionPredip:
                    {
                        return parameters.Settings.GetOrCreateGroup(
                            analyteLike ? prefix : name,
                            true,
                            PositioningDirection.BottomRight,
                            PositioningGroupType.Predip);
                    }

                case PositionGroupType.General:
                    {
                        // The group type comes from the command type. For example, a Dual command
                        // whose InjectionPart is A gives DualA, and an unlisted type gives
                        // Default.
                        var positioningGroupType = PositioningGroupsBusiness.GetGeneralPositioningGroupTypeForCommand(parameters.Command, parameters.Step.AssayStepType);

                        // Comments and analyte like commands outside of filling steps are positioned in their own solo group.
                        var onSoloGroup = analyteLike && !isFillingCommand;

                        // CreateNewGroupWithPrefix is called on every request, so each
                        // analyte-like command outside a filling step gets a separate group rather
                        // than sharing one.
                        if (onSoloGroup)
                        {
                            return parameters.Settings.CreateNewGroupWithPrefix(
                                prefix,
                                false,
                                direction,
                                positioningGroupType);
                        }

                        // For example, every Capture command, and every analyte-like command
                        // inside an Immobilization step, shares the group named by its type's
                        // default name.
                        return parameters.Settings.GetOrCreateGroup(name, true, direction, positioningGroupType);
                    }

                // In filling steps the flanking group is named per command type. Elsewhere all
                // commands share the single "FlankingSolutionGroup" of type AbaFlankingSolution.
                case PositionGroupType.FlankingSolution:
                    {
                        return parameters.Settings.GetOrCreateGroup(
                            isFillingCommand ? name : FlankingSolution,
                            true,
                            PositioningDirection.BottomRight,
                            isFillingCommand ? PositioningGroupType.ImmobilizationInjection : PositioningGroupType.AbaFlankingSolution);
                    }

                case PositionGroupType.GeneralPolyPart:
                    {
                        // Unlike the General row, this branch does not check analyte-like. Outside
                        // filling steps, every command type gets a new group of type General.
                        if (isFillingCommand)
                        {
                            return parameters.Settings.GetOrCreateGroup(
                                name,
                                true,
                                direction,
                                PositioningGroupType.General);
                        }

                        return parameters.Settings.CreateNewGroupWithPrefix(
                            prefix,
                            false,
                            direction,
                            PositioningGroupType.General);
                    }

                // Deposition and elution each use one fixed-name General group for the whole
                // method, whatever the command.
                case PositionGroupType.DepositionSolution:
                    {
                        return parameters.Settings.GetOrCreateGroup(
                            DepositionPosition,
                            true,
                            direction,
                            PositioningGroupType.General);
                    }

                case PositionGroupType.ElutionSolution:
                    {
                        return parameters.Settings.GetOrCreateGroup(
                            ElutionPosition,
                            true,
                            direction,
                            PositioningGroupType.General);
                    }

                // The Wash group type is one that ImmobilizationWellColorProvider paints Gold
                // directly.
                case PositionGroupType.WashSolution:
                    {
                        return parameters.Settings.GetOrCreateGroup(
                            WashPosition,
                            true,
                            direction,
                            PositioningGroupType.Wash);
                    }
                case PositionGroupType.ReturnPosition:
                    {
                        // Return positions use the same EmptyMix type as MixPosition but a
                        // different name, so they form a separate group.
                        return parameters.Settings.GetOrCreateGroup(
                            ReturnPosition,
                            false,
                            direction,
                            PositioningGroupType.EmptyMix);
                    }

                // Both the ArgumentOutOfRangeException and its parameter name refer to parameters,
                // not to the row type alone.
                default:
                    throw new ArgumentOutOfRangeException(
                        nameof(parameters),
                        "The given PositionGroupType is not handled by this PositioningGroupProvider");
            }
        }
    }
}
