/*
 * Identifies one report point by run id and number, cycle, curve, flow channel, flow cell and
 * report-point type, with a flag for whether it is included.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.VariableEdit;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.ReportPointAdjustment
{
    public class ReportPointEntity
    {
        public Guid RunId { get; set; }
        public int RunNumber { get; set; }
        public short Cycle { get; set; }
        public string Curve { get; set; }
        public int FlowChannel { get; set; }
        public FlowCellTypeDal FlowCell { get; set; }
        public string ReportPointType { get; set; }
        public bool Included { get; set; }
    }
}
