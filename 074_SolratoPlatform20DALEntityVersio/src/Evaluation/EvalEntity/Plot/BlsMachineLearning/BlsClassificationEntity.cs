/*
 * One curve's machine learning record: curve id, annotated shape, a list of classification types
 * and an optional prediction, where null means no prediction is set; the list starts empty.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning
{
    public class BlsClassificationEntity
    {
        public string CurveId { get; set; }
        public BlsCurveShapeDal Annotation { get; set; }
        public List<BlsClassificationTypesDal> Classifications { get; set; }
        public float? Prediction { get; set; }

        public BlsClassificationEntity()
        {
            Classifications = new List<BlsClassificationTypesDal>();
        }
    }
}
