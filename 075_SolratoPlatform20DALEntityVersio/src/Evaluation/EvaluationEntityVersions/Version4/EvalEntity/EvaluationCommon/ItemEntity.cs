using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// Base node entity.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EvaluationEntity))]
    [KnownType(typeof(SensorgramEntity))]
    [KnownType(typeof(PlotEntity))]
    [KnownType(typeof(KineticsEntity))]
    public class ItemEntityBase
    {
        /// <summary>
        /// Data structure for containing children objects.
        /// </summary>
        [DataMember]
        public List<ItemEntityBase> Children { get; set; }
        /// <summary>
        /// Name of the node.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemEntityBase"/> class.
        /// </summary>
        public ItemEntityBase()
        {
            // The serializer skips this constructor when it reads a document, so Children is only
            // non-null if the document contained it.
            Children = new List<ItemEntityBase>();
        }
        /// <summary>
        /// True if the UI node (tree node) is active (not deleted).
        /// Does not imply that the RE node is active.
        /// </summary>
        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>
        /// The unique persistent identifier of a UI node, which is mapped to the identifier of a RE node.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }
    }
    /// <summary>
    /// Base entity.
    /// </summary>
    [DataContract]
    public class EvaluationItemEntity : ItemEntityBase
    {
        /// <summary>
        /// True if there are edits to the report point pattern pending and the evaluation might thus be out of sync with the current settings.
        /// </summary>
        [DataMember]
        public bool HasPendingReportPointEditUpdates { get; set; }

        /// <summary>
        /// True if there are variable edits pending and the evaluation might thus be out of sync with the current settings.
        /// </summary>
        [DataMember]
        public bool HasPendingVariableEditUpdates { get; set; }

        /// <summary>
        /// True if there are evaluation run property edits pending and the evaluation might thus be out of sync with the current settings.
        /// </summary>
        [DataMember]
        public bool HasPendingEvaluationRunPropertiesEditUpdates { get; set; }
    }
}
