/*
 * Abstract base of alignment details. It carries the AlignmentDetailType tag that identifies which
 * detail kind an instance is.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public abstract class AlignmentDetailEntity
    {
        public AlignmentDetailType AlignmentDetailType { get; set; }
    }
}
