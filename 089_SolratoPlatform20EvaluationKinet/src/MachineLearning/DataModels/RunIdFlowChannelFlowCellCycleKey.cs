/*
 * Composite key for one cycle of a run, made of run id, flow channel, flow cell and cycle number,
 * with value equality over all four fields. The Create overloads build it from a kinetics curve
 * model, a curve model or a curve origin, each delegating down to the curve origin. ToNextCycle
 * returns the key for the following cycle of the same run, channel and cell.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
	using System;
	using System.Globalization;
	using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
	using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

	internal readonly struct RunIdFlowChannelFlowCellCycleKey : IEquatable<RunIdFlowChannelFlowCellCycleKey>
	{
		/// <summary>
		/// Computed once in the constructor. This works because the struct is read-only and its
		/// fields never change afterwards.
		/// </summary>
		private readonly int _hashCode;

		public RunIdFlowChannelFlowCellCycleKey(Guid runId, FlowChannelType flowChannel, FlowCellModel flowCell, short cycleNumber)
		{
			this.RunId = runId;
			this.FlowChannel = flowChannel;
			this.FlowCell = flowCell;
			this.CycleNumber = cycleNumber;
		
			// Mixes the four field hashes by multiply-and-add. Unchecked lets the intermediate
			// products wrap instead of throwing in a checked build.
			unchecked
			{
				this._hashCode = -65729141;
				this._hashCode = (this._hashCode * -1521134295) + this.RunId.GetHashCode();
				this._hashCode = (this._hashCode * -1521134295) + this.FlowChannel.GetHashCode();
				this._hashCode = (this._hashCode * -1521134295) + this.FlowCell.GetHashCode();
				this._hashCode = (this._hashCode * -1521134295) + this.CycleNumber.GetHashCode();
			}
		}

		public Guid RunId { get; }
		public FlowChannelType FlowChannel { get; }
		public FlowCellModel FlowCell { get; }
		public short CycleNumber { get; }

		public static RunIdFlowChannelFlowCellCycleKey Create(IKinCurveModel kinCurveModel) => Create(kinCurveModel.CurveModel);

		public static RunIdFlowChannelFlowCellCycleKey Create(ICurveModel curveModel) => Create(curveModel.CurveOrigin);

		public static RunIdFlowChannelFlowCellCycleKey Create(CurveOrigin curveOrigin) => new(curveOrigin.RunId, curveOrigin.FlowChannel, curveOrigin.FlowCell, curveOrigin.CycleNumber);

		/// <summary>
		/// Only the cycle number changes. The int sum is cast back to short, so cycle 4 becomes 5.
		/// </summary>
		public RunIdFlowChannelFlowCellCycleKey ToNextCycle() => new(this.RunId, this.FlowChannel, this.FlowCell, (short)(this.CycleNumber + 1));

		public override bool Equals(object? obj) => obj is RunIdFlowChannelFlowCellCycleKey key && this.Equals(key);

		public override int GetHashCode() => this._hashCode;

		/// <summary>
		/// Compares the same four fields the hash uses, so equal keys always have equal hash codes.
		/// </summary>
		public bool Equals(RunIdFlowChannelFlowCellCycleKey other) =>
			Equals(this.RunId, other.RunId) && Equals(this.FlowChannel, other.FlowChannel) && Equals(this.FlowCell, other.FlowCell) && Equals(this.CycleNumber, other.CycleNumber);

		public override string ToString() => string.Format(CultureInfo.CurrentCulture, "RunId={0} FlowChannel={1} FlowCell={2} CycleNumber={3}", this.RunId, this.FlowChannel, this.FlowCell, this.CycleNumber);
	}
}
