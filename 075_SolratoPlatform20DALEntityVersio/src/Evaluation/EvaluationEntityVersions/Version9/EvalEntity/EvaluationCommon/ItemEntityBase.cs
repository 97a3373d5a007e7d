using System; 
using System.Collections.Generic; 
using System.Runtime.Serialization; 

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// The known types let Children hold any of the listed item kinds. A new item kind has to be
    /// added here, or it cannot be read back.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EvaluationEntity))]
    [KnownType(typeof(Sensorgram.SensorgramEntity))]
    [KnownType(typeof(Plot.PlotEntity))]
    [KnownType(typeof(KineticsAffinity.Settings.KineticsEntity))]
    public class ItemEntityBase
    {
        [DataMember]
        public List<ItemEntityBase> Children { get; set; }

        [DataMember]
        public String Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is active evaluation setting.
        /// </summary>
        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>
        /// Get or set evaluation settings id.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Children starts out empty. The DataContract serializer skips constructors, so a file
        /// that lacks the member leaves it null.
        /// </summary>
        public ItemEntityBase()
        {
            Children = new List<ItemEntityBase>();
        } 
    }
}
