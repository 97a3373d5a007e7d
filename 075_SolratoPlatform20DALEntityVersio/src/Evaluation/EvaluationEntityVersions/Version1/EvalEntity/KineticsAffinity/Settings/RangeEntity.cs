/*
 * A range given by two float endpoints. Nothing here orders them, so Endpoint1 may be greater than
 * Endpoint2, and readers should not assume either one is the lower bound.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings
{
    public class RangeEntity
    {
        public float Endpoint1 { get; set; }
        public float Endpoint2 { get; set; }
    }
}
