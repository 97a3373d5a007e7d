/*
 * Serializable base for a tree of evaluation items, where each node has a name, an active flag, a
 * Guid and a child list whose elements may be any derived item type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// The KnownType list lets DataContractSerializer rebuild the concrete subtype of each element
    /// in Children. A subtype not listed here, or not given to the serializer another way, cannot
    /// be read back.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EvaluationEntity))]
    [KnownType(typeof(EvaluationItemEntity))]
    [KnownType(typeof(SensorgramEntity))]
    [KnownType(typeof(PlotEntity))]
    [KnownType(typeof(KineticsEntity))]
    [KnownType(typeof(ConcentrationEntity))]
    [KnownType(typeof(EpitopeBinningEntity))]
    public abstract class ItemEntityBase
    {
        /// <summary>
        /// DataContractSerializer does not run this constructor, so after deserialization Children
        /// holds only what the data contained.
        /// </summary>
        public ItemEntityBase()
        {
            this.Children = new List<ItemEntityBase>();
        }

        [DataMember]
        public List<ItemEntityBase> Children { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public bool IsGxPPublishedProcedure { get; set; }
    }
}
