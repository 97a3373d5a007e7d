/*
 * Holds the list of curves, each referenced by key, that a series is built from.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings
{
    public class SampleCurveCollectionEntity
    {
        public List<KinCurveEntity> CurveList { get; set; }
    }
}
