using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.MarkerAssignment
{
    /// <summary>
    /// This entity links a specific sensorgram curve with marker data
    /// </summary>
    public class MarkerAssignmentEntity
    {
        /// <summary>
        /// Gets or sets the key of a sensorgram curve.
        /// </summary>
        /// <value>The key of the curve with which a marker links.</value>
        public string CurveKey { get; set; }

        /// <summary>
        /// Gets or sets the key of a definition for a set of markers
        /// </summary>
        /// <value>The key of a marker definition</value>
        public Guid MarkerKey { get; set; }
    }
}
