using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MarkerAssignment
{
    /// <summary>
    /// Links one curve to one marker definition; MarkerKey matches MarkerDefinitionEntity.Key.
    /// </summary>
    public class MarkerAssignmentEntity
    {
        /// <summary>
        /// The curve key for which the marker key should be persisted
        /// </summary>
        public string CurveKey { get; set; }

        /// <summary>
        /// The marker key, which is stored for a curve key
        /// (both keys required for one marker assignment)
        /// </summary>
        public Guid MarkerKey { get; set; }
    }
}
