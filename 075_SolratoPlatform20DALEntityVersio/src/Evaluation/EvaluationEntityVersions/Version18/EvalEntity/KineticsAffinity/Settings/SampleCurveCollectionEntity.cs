using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Represents the <see cref="SampleCurveCollectionEntity"/> class.
    /// </summary>
    [Serializable]
    public class SampleCurveCollectionEntity
    {
        /// <summary>
        /// Gets or sets the curve list.
        /// </summary>
        /// <value>The curve list.</value>
        public List<KinCurveEntity> CurveList { get; set; }
    }
}
