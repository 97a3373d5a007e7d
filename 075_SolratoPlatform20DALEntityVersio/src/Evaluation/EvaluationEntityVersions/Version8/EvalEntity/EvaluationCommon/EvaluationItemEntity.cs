/*
 * Data contract types for a tree of evaluation items: ItemEntityBase carries a name, an active
 * flag, a Guid and a list of child items, and EvaluationItemEntity adds three pending-edit flags.
 * The KnownType list on the base lets the data contract serializer accept the five listed types in
 * base-typed slots such as Children.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Sensorgram;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon
{
    [DataContract]
    [KnownType(typeof(EvaluationEntity))]
    [KnownType(typeof(EvaluationItemEntity))]
    [KnownType(typeof(SensorgramEntity))]
    [KnownType(typeof(PlotEntity))]
    [KnownType(typeof(KineticsEntity))]
    public class ItemEntityBase
    {
        public ItemEntityBase()
        {
            // Children is set to an empty list only for objects built with new;
            // DataContractSerializer does not run constructors, so a deserialized item's list
            // comes from the stored data.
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

    /// <summary>
    /// Declares its own data contract, so the three flags are serialized next to the inherited base
    /// members.
    /// </summary>
    [DataContract]
    public class EvaluationItemEntity : ItemEntityBase
    {
        [DataMember]
        public bool HasPendingReportPointEditUpdates { get; set; }
        [DataMember]
        public bool HasPendingVariableEditUpdates { get; set; }
        [DataMember]
        public bool HasPendingEvaluationRunPropertiesEditUpdates { get; set; }
    }
}
