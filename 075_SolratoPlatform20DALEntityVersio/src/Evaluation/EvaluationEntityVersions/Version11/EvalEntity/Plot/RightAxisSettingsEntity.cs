/*
 * Holds right-axis scaling as a log flag, an autoscale flag, and float minimum and maximum values
 * that nothing here checks for order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot
{
	public class RightAxisSettingsEntity
	{
        public bool IsLogarithmic { get; set; }
        public bool IsAutoscale { get; set; }
        public float MinScale { get; set; }
        public float MaxScale { get; set; }
	}
}
