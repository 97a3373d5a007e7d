/*
 * Immutable records for a chip and for a single spot, addressed by flow cell and channel. Each
 * constructor copies its arguments straight into get-only properties without validation or
 * defaults, so nulls, empty strings and any numeric values pass through unchanged. The chip keeps
 * the very collection reference it was given, so whoever holds that collection sees the same
 * items.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public class ChipDataModel
    {
        public Guid ChipId { get; }
        public string ChipName { get; }
        public string ChipType { get; }
        public string LotNumber { get; }
        public DateTimeOffset FirstDockDate { get; }
        public DateTimeOffset LastModificationDate { get; }
        public DateTimeOffset? LastUseDate { get; }
        public bool ImmobilizationDateHasTime { get; }
        public IReadOnlyCollection<ChipSpotFlowCellDataModel> ChipSpotFlowCellData { get;  }

        public ChipDataModel(Guid chipId, string chipName, string chipType, string lotNumber, DateTimeOffset firstDockDate,
            DateTimeOffset lastModificationDate, DateTimeOffset? lastUseDate, bool immobilizationDateHasTime, IReadOnlyCollection<ChipSpotFlowCellDataModel> chipSpotFlowCellData)
        {
            ChipId = chipId;
            ChipName = chipName;
            ChipType = chipType;
            LotNumber = lotNumber;
            FirstDockDate = firstDockDate;
            LastModificationDate = lastModificationDate;
            LastUseDate = lastUseDate;
            ImmobilizationDateHasTime = immobilizationDateHasTime;
            ChipSpotFlowCellData = chipSpotFlowCellData;
        }
    }

    public class ChipSpotDataModel
    {
        /// <summary>
        /// FlowCell and Channel are plain ints with no range check here.
        /// </summary>
        public int FlowCell { get; }
        public int Channel { get; }
        public string LigandName { get; }
        public string ImmobilizationRunName { get; }
        /// <summary>
        /// Level and date may each be null independently; the constructor does not require them
        /// together.
        /// </summary>
        public double? ImmobilizationLevel { get; }
        public DateTimeOffset? ImmobilizationDate { get; }

        public ChipSpotDataModel(int flowCell, int channel, string ligandName, string immobilizationRunName, double? immobilizationLevel, DateTimeOffset? immobilizationDate)
        {
            FlowCell = flowCell;
            Channel = channel;
            LigandName = ligandName;
            ImmobilizationRunName = immobilizationRunName;
            ImmobilizationLevel = immobilizationLevel;
            ImmobilizationDate = immobilizationDate;
        }
    }
}
