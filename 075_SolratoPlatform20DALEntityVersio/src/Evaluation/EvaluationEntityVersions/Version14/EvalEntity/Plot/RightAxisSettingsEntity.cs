/*
 * Right axis scaling: logarithmic and autoscale switches plus float minimum and maximum scale
 * values.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot
{
    public class RightAxisSettingsEntity
    {
        public bool IsLogarithmic { get; set; }
        public bool IsAutoscale { get; set; }
        public float MinScale { get; set; }
        public float MaxScale { get; set; }
    }
}
