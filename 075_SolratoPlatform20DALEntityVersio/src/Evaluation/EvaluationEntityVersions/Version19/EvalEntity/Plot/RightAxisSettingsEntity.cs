/*
 * Right axis scaling with logarithmic and autoscale flags and float bounds. Nothing here keeps
 * MinScale below MaxScale.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot
{
    public class RightAxisSettingsEntity
    {
        public bool IsLogarithmic { get; set; }
        public bool IsAutoscale { get; set; }
        public float MinScale { get; set; }
        public float MaxScale { get; set; }
    }
}
