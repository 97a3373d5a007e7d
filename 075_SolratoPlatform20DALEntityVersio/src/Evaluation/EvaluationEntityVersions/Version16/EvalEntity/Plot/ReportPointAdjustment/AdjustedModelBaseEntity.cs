/*
 * Base for report point adjustments. It carries the single UseAdjustments switch that each derived
 * adjustment inherits.
 */
using System;
using System.Xml.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustedModelBaseEntity
    {
        public bool UseAdjustments { get; set; }
    }
}
