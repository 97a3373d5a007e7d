/*
 * Right axis scaling: logarithmic and autoscale flags with float min and max. These start at 0,
 * and nothing here keeps min below max.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot
{
    public class RightAxisSettingsEntity
    {
        public bool IsLogarithmic { get; set; }

        public bool IsAutoscale { get; set; }

        public float MinScale { get; set; }

        public float MaxScale { get; set; }
    }
}
