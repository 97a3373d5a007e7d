using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Sample curve collection
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class SampleCurveCollectionEntity
    {
        /// <summary>
        /// A collection of individual (kinetic) sample curves
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public List<KinCurveEntity> CurveList { get; set; }
    }
}
