/*
 * Data-contract tree node for evaluation items: each node has a name, an active flag, a Guid id, a
 * published-procedure flag and child nodes. EvaluationItemEntity adds three flags for pending
 * edits.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon
{
    
    /// <summary>
    /// These KnownType entries let DataContractSerializer write and read the listed subclasses
    /// wherever the declared type is ItemEntityBase, as in Children.
    /// </summary>
    [DataContractAttribute]
    [KnownType(typeof(Sensorgram.SensorgramEntity))]
    [KnownType(typeof(Plot.PlotEntity))]
    [KnownType(typeof(KineticsAffinity.Settings.KineticsEntity))]
    [KnownType(typeof(ConcentrationEntity))]
    [KnownType(typeof(EpitopeBinningEntity))]
    [KnownType(typeof(EvaluationEntity))]
    public class ItemEntityBase
    {
        /// <summary>
        /// Children starts empty for objects built in code. DataContractSerializer does not run
        /// this constructor, so after reading, Children holds whatever the data contained.
        /// </summary>
        public ItemEntityBase()
        {
            Children=new List<ItemEntityBase>();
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

    [DataContractAttribute]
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
