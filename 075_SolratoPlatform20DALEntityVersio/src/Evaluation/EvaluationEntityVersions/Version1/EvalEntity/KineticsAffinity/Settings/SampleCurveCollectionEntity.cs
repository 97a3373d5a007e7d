/*
 * Wraps the list of kinetic curves that SeriesEntity.SampleCurves refers to; the list is not
 * created here, so CurveList is null until assigned.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings
{
    public class SampleCurveCollectionEntity
    {
        public List<KinCurveEntity> CurveList { get; set; }
    }
}
