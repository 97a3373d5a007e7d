/*
 * Wraps the list of kinetic curves that make up one series' samples.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.Settings
{
    using System.Collections.Generic;

    public class SampleCurveCollectionEntity
    {
        public List<KinCurveEntity> CurveList { get; set; }
    }
}
