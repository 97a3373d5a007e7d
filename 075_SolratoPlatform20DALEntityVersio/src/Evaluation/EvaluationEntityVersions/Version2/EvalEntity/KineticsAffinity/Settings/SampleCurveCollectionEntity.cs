/*
 * Wraps the list of per-curve kinetics settings for one series; the empty constructor leaves
 * CurveList null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings
{
    public class SampleCurveCollectionEntity
    {
        public List<KinCurveEntity> CurveList { get; set; }

        public SampleCurveCollectionEntity()
        { }
    }
}
