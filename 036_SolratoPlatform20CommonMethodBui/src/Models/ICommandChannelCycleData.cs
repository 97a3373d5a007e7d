/*
 * Per-channel data for one command in one cycle: command, channel number, solution name and
 * optional position, custom variable values, and nullable concentration, dilution and molecular
 * weight. It extends IDisposable, so whoever holds an instance is responsible for disposing it.
 * Verify returns a string.
 */
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Resources.Attributes;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    using Commands;

    public interface ICommandChannelCycleData : System.IDisposable
    {
        List<CustomVariable> CustomVariableValues { get; }
        int ChannelNumber { get; set; }

        BaseCommand Command { get; set; }

        [CompareOptional]
        InjectPosition SolutionPosition { get; set; }

        bool IsChannelUsed { get; set; }

        string SolutionName { get; set; }

        double? Concentration { get; set; }
        double? Dilution { get; set; }
        double? MolecularWeight { get; set; }

        string Verify();

        void Refresh(PositionRowType positionRowType);
    }
}
