namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities
{
	/// <summary>
	/// Entity, which stores the flow cell settings defined by user
	/// </summary>
	public class FlowCellEntity
	{
		/// <summary>
		/// Flow cell for which to show the data or for data entities. If no flow cell given, use primary flow cell
		/// </summary>
		public short PrimaryFlowCell { get; set; }

		/// <summary>
		/// Flow cell for binder data
		/// </summary>
		public short SecondaryFlowCell { get; set; }
	}
}
