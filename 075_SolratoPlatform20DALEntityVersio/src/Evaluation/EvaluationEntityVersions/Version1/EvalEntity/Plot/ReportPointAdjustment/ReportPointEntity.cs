/*
 * Identifies one report point by run id and number, cycle, curve, flow channel, flow cell and type
 * string. An Included flag marks whether it is used.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.VariableEdit;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.ReportPointAdjustment
{
    public class ReportPointEntity
    {
        public Guid RunId { get; set; }

        public int RunNumber { get; set; }

        /// <summary>
        /// Cycle is a short while RunNumber and FlowChannel are int, so values are limited to the
        /// short range.
        /// </summary>
        public short Cycle { get; set; }

        public string Curve { get; set; }

        public int FlowChannel { get; set; }

        public FlowCellTypeDal FlowCell { get; set; }

        public string ReportPointType { get; set; }

        public bool Included { get; set; }
    }
}
