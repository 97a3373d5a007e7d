/*
 * One control-list entry: solution name, control type and a float concentration.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot.ReportPointAdjustment
{
    public class ListItemControlTypeEntity
    {
        public string Solution { get; set; }
        public string ControlType { get; set; }
        public float Concentration { get; set; }
    }
}
