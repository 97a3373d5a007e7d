/*
 * Names one curve group by a short key and a long key, both fixed at construction through private
 * setters, plus a mutable selected flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveGrouping
{
	public class CurveGroupEntity
	{
		public CurveGroupEntity(string key, string longKey)
		{
			GroupKey = key;
			LongGroupKey = longKey;
		}

		public string GroupKey { get; private set; }

		public string LongGroupKey { get; private set; }

		public bool IsSelected { get; set; }
	}
}
