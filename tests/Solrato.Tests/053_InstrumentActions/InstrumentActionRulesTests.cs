using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Models;
using Solrato.Platform20.Control.InstrumentControlPresentation.ItemTypeHelpers;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;

namespace Solrato.Tests.InstrumentActions
{
    /// <summary>
    /// Rules the control software's instrument actions (053) rest on: the immobilization
    /// checkpoint's blocking decision and the list type of a chip dock or undock step.
    /// </summary>
    public class InstrumentActionRulesTests
    {
        private sealed class Levels : IImmobilizationLevelProvider
        {
            private readonly double? _level;
            public Levels(double? level) { _level = level; }
            public ImmobilizationLevelModel CreateCurrentImmobilizationLevelModel()
            {
                var model = new ImmobilizationLevelModel();
                model.SetImmobilizationLevel(1, 2, _level);
                return model;
            }
        }

        [Theory]
        [InlineData(9.96, 10.0, null, true, false)]   // within the 0.05 tolerance below the low limit
        [InlineData(9.94, 10.0, null, true, true)]    // below the low limit
        [InlineData(20.1, null, 20.0, true, true)]    // above the high limit
        [InlineData(null, 10.0, 20.0, true, true)]    // no level read for a limited spot
        [InlineData(5.0, 10.0, 20.0, false, false)]   // unused flow cell never blocks
        public void CheckpointBlocksOnlyWhenAUsedSpotIsOutsideItsLimits(double? level, double? low, double? high, bool cellUsed, bool blocks)
        {
            var spot = new ImmobilizationCheckpointSpot { FlowChannel = 1, FlowCell = 2, IsFlowChannelUsed = true, IsFlowCellUsed = cellUsed, LowLimit = low, HighLimit = high };
            var checkpoint = new ImmobilizationCheckpoint { Spots = new List<ImmobilizationCheckpointSpot> { spot } };

            ImmobilizationCheckpointCalculator.UpdateFromPending(checkpoint, new Levels(level));

            Assert.Equal(level, spot.ImmobilizationLevel);
            Assert.Equal(blocks, checkpoint.IsBlocking);
            Assert.Equal(blocks ? ImmobilizationCheckpointResult.Blocking : ImmobilizationCheckpointResult.Passed, checkpoint.Result);
        }

        [Theory]
        [InlineData(RunTypeEnumeration.DockChip)]
        [InlineData(RunTypeEnumeration.UndockChip)]
        public void ChipDockAndUndockStepsListAsChipChange(RunTypeEnumeration runType)
        {
            Assert.Equal(ActionListItemType.ChangeChip, ItemTypeHelper.GetActionListItemType(runType, string.Empty, MultiStepActivityType.ChangeChip));
        }
    }
}
