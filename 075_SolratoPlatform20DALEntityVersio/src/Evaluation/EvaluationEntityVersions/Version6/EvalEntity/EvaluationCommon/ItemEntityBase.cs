/*
 * Serves as the serializable base for evaluation tree items. Each item has a name, an id, an
 * active flag and a list of child items of the same base type, which can nest to any depth.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Sensorgram;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// The KnownType attributes let the data contract serializer accept the four listed subclasses
    /// wherever an ItemEntityBase is expected, including inside Children.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EvaluationEntity))]
    [KnownType(typeof(SensorgramEntity))]
    [KnownType(typeof(PlotEntity))]
    [KnownType(typeof(KineticsEntity))]
    public class ItemEntityBase
    {
        /// <summary>
        /// The data contract serializer does not run this constructor when it deserializes.
        /// Children is replaced by the serialized list, or is left null if the data has none.
        /// </summary>
        public ItemEntityBase()
        {
            Children = new List<ItemEntityBase>();
        }

        [DataMember]
        public List<ItemEntityBase> Children { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public bool IsActive { get; set; }
        [DataMember]
        public Guid Id { get; set; }
    }
}
