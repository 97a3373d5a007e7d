/*
 * Wraps the list of curve keys used as a series' SampleCurves; nothing creates the list, so it
 * starts null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings
{
    public class SampleCurveCollectionEntity
    {
        #region Properties

        public List<KinCurveEntity> CurveList { get; set; }

        #endregion
    }
}
