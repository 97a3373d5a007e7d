using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot
{
    /// <summary>
    ///  Class that is storing data for plot entity
    /// </summary>
    public class RightAxisSettingsEntity
    {
        /// <summary>
        ///     Flag telling if the scaling is logarithmic.
        /// </summary>
        public bool IsLogarithmic { get; set; }

        /// <summary>
        ///     Flag telling if autoscaling is activated.
        /// </summary>
        public bool IsAutoscale { get; set; }

        /// <summary>
        ///     The minimum value to display when no autoscaling is activated.
        /// </summary>
        public float MinScale { get; set; }

        /// <summary>
        ///     The maximum value to display when no autoscaling is activated.
        /// </summary>
        public float MaxScale { get; set; }
    }
}
