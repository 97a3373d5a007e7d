using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    /// <summary>
    /// Queries over a method's commands and position rows, as the method builder (060) and the
    /// plate views (050, 061) use them.
    /// </summary>
    public static class MethodPositionQueries
    {
        /// <summary>
        /// Every command of every step, child commands included.
        /// </summary>
        public static IEnumerable<BaseCommand> AllCommands(this Method method)
        {
            return method.AllStepsRecursively().SelectMany(s => s.CycleTemplate.FetchCommandsAndChildCommands());
        }

        /// <summary>
        /// The position rows using any of the vials, each once.
        /// </summary>
        public static IEnumerable<ICommandPositionRow> RowsUsingVials(this Method method, IEnumerable<InjectPosition> vials)
        {
            return vials.SelectMany(method.RowsUsingVial).Distinct();
        }

        public static bool IsAnyPositionUsedInLockedAssayStep(this Method method, IEnumerable<InjectPosition> vials)
        {
            return vials.Any(method.FromLockedAssayStep);
        }

        /// <summary>
        /// Names of the solutions used in GxP locked steps.
        /// </summary>
        public static IEnumerable<string> GetAllSolutionsFromLockedAssaySteps(this Method method)
        {
            return method.AllStepsRecursively().Where(s => s.IsGxPLocked)
                .SelectMany(s => s.TotalCycleRunCollection)
                .SelectMany(c => c.CycleDataRow.TotalCommandCycleDataList())
                .SelectMany(cd => cd.PositionRows)
                .SelectMany(r => r.Channels)
                .Select(c => c.SolutionName)
                .Where(n => n != null)
                .Distinct();
        }

        /// <summary>
        /// The position rows whose command places them in the group, each with a positioning row
        /// (content, lock and channel 1 position; volume left at 0).
        /// </summary>
        public static IEnumerable<Tuple<ICommandPositionRow, PositioningRow>> GetAllPositionRowsFromGroupWithoutVolume(this Method method, PositioningGroup group)
        {
            foreach (var step in method.AllStepsRecursively())
            {
                foreach (var cycle in step.TotalCycleRunCollection)
                {
                    foreach (var cycleData in cycle.CycleDataRow.TotalCommandCycleDataList())
                    {
                        foreach (var row in cycleData.PositionRows)
                        {
                            var positioningRow = row.Channels[0].Command.CreatePositioningRow(method, new CommandVolumeCalculationParameters(cycleData, row), NoInjectVolumeCalculator.Instance);
                            if (!ReferenceEquals(positioningRow.Group, group))
                            {
                                continue;
                            }

                            positioningRow.InjectPosition = row.Channels.FirstOrDefault(c => c.ChannelNumber == 1)?.SolutionPosition;
                            yield return Tuple.Create(row, positioningRow);
                        }
                    }
                }
            }
        }
    }
}
