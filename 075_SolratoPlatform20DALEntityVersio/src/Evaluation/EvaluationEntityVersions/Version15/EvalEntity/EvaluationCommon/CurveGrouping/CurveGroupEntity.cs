/*
 * Pairs a short and a long group key with a selection flag. Both keys are fixed at construction
 * because their setters are private.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping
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
