/*
 * Holds a curve group's short and long keys and whether the group is selected.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping
{
	public class CurveGroupEntity
	{
		public CurveGroupEntity(string key, string longKey)
		{
			GroupKey = key;
			LongGroupKey = longKey;
		}

		/// <summary>
		/// Both keys can only be set in the constructor. IsSelected stays writable.
		/// </summary>
		public string GroupKey { get; private set; }
		public string LongGroupKey { get; private set; }
		public bool IsSelected { get; set; }
	}
}
