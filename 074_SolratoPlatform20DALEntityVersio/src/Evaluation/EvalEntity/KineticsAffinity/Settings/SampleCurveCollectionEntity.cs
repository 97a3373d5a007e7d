/*
 * Wraps the list of curves, each named by key, that make up a series' samples.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings
{
    public class SampleCurveCollectionEntity
    {
        public List<KinCurveEntity> CurveList { get; set; }
    }
}
