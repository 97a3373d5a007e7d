/*
 * Groups the chosen sensorgram alignments: one for the X axis, one for zeroing Y and one for
 * normalizing Y, plus a flag that turns Y normalization on.
 */
using System;



namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class AlignmentsEntity
    {
        public bool UseYNormalization { get; set; }
        public AlignmentEntity SelectedXAxisAlignment { get; set; }
        public AlignmentEntity SelectedYAxisAlignmentZero { get; set; }
        public AlignmentEntity SelectedYAxisAlignmentNormalize { get; set; }
    }
}
