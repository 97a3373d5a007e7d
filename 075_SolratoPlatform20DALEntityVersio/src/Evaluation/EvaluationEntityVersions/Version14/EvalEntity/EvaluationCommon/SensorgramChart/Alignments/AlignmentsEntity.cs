/*
 * Stores the sensorgram alignment choices: a y-normalization flag and three alignments, one for
 * the x axis and two for the y axis, one to zero and one to normalize.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class AlignmentsEntity
    {        
        public bool UseYNormalization { get; set; }
        public AlignmentEntity SelectedXAxisAlignment { get; set; }
        public AlignmentEntity SelectedYAxisAlignmentZero { get; set; }
        public AlignmentEntity SelectedYAxisAlignmentNormalize { get; set; }
    }
}
