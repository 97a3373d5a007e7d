using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.BlsMachineLearning
{
    /// <summary>
    /// Represents the <see cref="BlsClassificationEntity"/> class.
    /// </summary>
    public class BlsClassificationEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BlsClassificationEntity"/> class.
        /// </summary>
        public BlsClassificationEntity()
        {
            // The list starts empty, so a curve with no classifications has zero entries rather
            // than null. Prediction, by contrast, stays null until a value is assigned.
            Classifications = new List<BlsClassificationTypesDal>();
        }

        /// <summary>
        /// Gets or sets the curve ID.
        /// </summary>
        /// <value>The curve ID.</value>
        public string CurveId { get; set; }

        /// <summary>
        /// Gets or sets the annotation.
        /// </summary>
        /// <value>The annotation.</value>
        public BlsCurveShapeDal Annotation { get; set; }

        /// <summary>
        /// Gets or sets the classifications.
        /// </summary>
        /// <value>The classifications.</value>
        public List<BlsClassificationTypesDal> Classifications { get; set; }

        /// <summary>
        /// Gets or sets the prediction.
        /// </summary>
        /// <value>The prediction.</value>
        public float? Prediction { get; set; }
    }
}
