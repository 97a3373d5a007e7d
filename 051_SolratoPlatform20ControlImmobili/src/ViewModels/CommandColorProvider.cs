/*
 * Computes a command's display colour by building a temporary booked vial that names the command's
 * solution and asking the well colour provider to colour it. For commands with a variable
 * solution, the name comes from the command's buffer row in the step's first cycle run.
 */
using System;
using System.Drawing;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;

namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    internal sealed class CommandColorProvider : ICommandColorProvider
    {
        /// <summary>
        /// One descriptor is shared by every vial this instance builds, because only the vial's
        /// content and group affect the colour.
        /// </summary>
        private VialDescriptor VialDescriptor { get; } = new VialDescriptor(new Point(0, 0), new CircularVial("C100", 100));

        public CommandColorProvider(IWellColorProvider wellColorProvider, AssayStep step)
        {
            WellColorProvider = wellColorProvider ?? throw new ArgumentNullException(nameof(wellColorProvider));
            Step = step ?? throw new ArgumentNullException(nameof(step));
        }

        private IWellColorProvider WellColorProvider { get; }

        private AssayStep Step { get; }

        public WellColor GetColor(BaseCommand command)
        {
            // First() throws if the step has no cycle runs, and later cycle runs are never
            // consulted.
            var cycle = Step.CycleRunCollection.First().CycleDataRow;
            var commandCycleData = cycle.CommandCycleDataList.FirstOrDefault(c => c.Command == command);
            // If the command is missing from this cycle, the null-conditional chain leaves
            // solutionName null.
            var commandPositionRow = commandCycleData?.GetFirstRowOfType(PositionRowType.Buffer);

            // The first used channel is taken after skipping "Act/Deact" and "Blank
            // immobilization".
            var solutionName = commandPositionRow?.Channels?
                .FirstOrDefault(c => c.IsChannelUsed && c.SolutionName != "Act/Deact" && c.SolutionName != "Blank immobilization")?.SolutionName;

            // A missing name becomes an empty string, so a vial is still built and coloured.
            solutionName = solutionName ?? string.Empty;

            // The looked-up name is used only when IsSolutionVariable is set; otherwise the
            // command's own SolutionName is used.
            var vial = new Vial("NoName", VialDescriptor)
            {
                VialContent = new PositioningVial(command.IsSolutionVariable ? solutionName : command.SolutionName, PositionRowType.Buffer, Enumerable.Empty<PositioningVialVariable>(), true),
                Group = command.PositioningGroup,
                IsBooked = true,
            };

            var commandColor = WellColorProvider.GetColor(vial, MethodRunInjectionControlType.None);
            return commandColor;
        }
    }
}
