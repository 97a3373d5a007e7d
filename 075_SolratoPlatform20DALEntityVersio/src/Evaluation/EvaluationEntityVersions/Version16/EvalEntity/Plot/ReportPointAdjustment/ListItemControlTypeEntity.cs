/*
 * One selectable control entry: a solution name, its control type and a concentration. The
 * concentration is nullable, so an entry can have none.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment
{
    public class ListItemControlTypeEntity
    {
        public string Solution { get; set; }
        public ReportPointControlTypeDal ControlType { get; set; }
        public float? Concentration { get; set; }
    }
}
