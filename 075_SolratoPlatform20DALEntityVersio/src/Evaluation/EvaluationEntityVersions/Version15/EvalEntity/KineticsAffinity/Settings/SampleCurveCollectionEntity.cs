using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Serialization partner of the <see cref="SampleCurveCollectionEntity"/> class.
    /// Needs to be manually maintained when the <see cref="SampleCurveCollectionEntity"/> class changes.
    /// Use for serializing / deserializing the SampleCurveCollectionEntity.
    /// </summary>	
    public class SampleCurveCollectionEntity
    {
        /// <summary>
        /// Gets or sets the list of kinetic curves.
        /// </summary>
        public List<KinCurveEntity> CurveList { get; set; }
    }
}
