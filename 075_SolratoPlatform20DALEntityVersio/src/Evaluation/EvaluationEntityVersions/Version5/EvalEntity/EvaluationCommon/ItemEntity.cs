using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// An item that also holds flags for unsaved pending edits.
    /// </summary>
    [DataContract]
    public class EvaluationItemEntity : ItemEntityBase
    {
        /// <summary>
        /// Stores if this item has unsaved pending updates to reportpoints 
        /// </summary>
        [DataMember]
        public bool HasPendingReportPointEditUpdates { get; set; }
        
        /// <summary>
        /// Stores if this item has unsaved pending updates to Variables 
        /// </summary>
        [DataMember]
        public bool HasPendingVariableEditUpdates { get; set; }

        /// <summary>
        /// Stores whether this item has unsaved pending updates to EvaluationRunProperties
        /// </summary>
        [DataMember]
        public bool HasPendingEvaluationRunPropertiesEditUpdates { get; set; }
    }

    /// <summary>
    /// Entity class for an item.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EvaluationEntity))]
    [KnownType(typeof(Version5.EvalEntity.Sensorgram.SensorgramEntity))]
    [KnownType(typeof(Version5.EvalEntity.Plot.PlotEntity))]
    [KnownType(typeof(Version5.EvalEntity.KineticsAffinity.Settings.KineticsEntity))]
    public class ItemEntityBase
    {
        /// <summary>
        /// Items form a tree; each node holds its children, which may be any of the known item
        /// types.
        /// </summary>
        [DataMember]
        public List<ItemEntityBase> Children { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Starts with an empty child list, so a new item is a leaf and not null.
        /// </summary>
        public ItemEntityBase()
        {
            this.Children = new List<ItemEntityBase>();
        }
    }
}
