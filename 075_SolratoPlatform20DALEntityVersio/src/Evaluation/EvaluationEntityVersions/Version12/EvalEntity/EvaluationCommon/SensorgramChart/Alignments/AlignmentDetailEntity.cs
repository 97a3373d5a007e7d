/*
 * Abstract root of alignment details. Its single AlignmentDetailType property lets code tell the
 * report-point detail and the injection detail subclasses apart.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums;
using System;



namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public abstract class AlignmentDetailEntity
    {
        public AlignmentDetailType AlignmentDetailType { get; set; }
    }
}
