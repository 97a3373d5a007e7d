/*
 * Classification record for one curve, keyed by CurveId, with an annotation, a list of
 * classification types and an optional Prediction.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning
{
    public class BlsClassificationEntity
    {
        public string CurveId { get; set; }
        public BlsCurveShapeDal Annotation { get; set; }
        public List<BlsClassificationTypesDal> Classifications { get; set; }
        public float? Prediction { get; set; }

        /// <summary>
        /// The list starts empty, and Prediction stays null while no prediction is stored.
        /// </summary>
        public BlsClassificationEntity()
        {
            Classifications = new List<BlsClassificationTypesDal>();
        }
    }
}
