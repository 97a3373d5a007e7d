namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
{
#pragma warning disable 618, CS1591
	/// <summary>
	/// The type represents curve groups.
	/// Curve groups can be created manually (manual groups) or they can be created from a GroupingChoices by their definition (automatic groups).
	/// This class is not serializable, curve groups are filled each time the calculation is done by default.
	/// </summary>
	/// <comment>Every time the items to be grouped are changed these groups are lost and the group should be refilled or recreated.</comment>
	public class CurveGroupEntity
	{
		/// <summary>
		/// Both keys are fixed at construction time; only the selection state can change
		/// afterwards.
		/// </summary>
		public CurveGroupEntity(string key, string longKey)
		{
			GroupKey = key;
			LongGroupKey = longKey;
		}

		public string GroupKey { get; private set; }
		public string LongGroupKey { get; private set; }

		public bool IsSelected { get; set; }
	}
#pragma warning restore 618, CS1591
}
