/*
 * Base node of a serializable item tree: each item carries a name, an active flag, a Guid and an
 * IsGxPPublishedProcedure flag, and holds its child items in Children.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// The KnownType attributes let DataContractSerializer write and read these subclasses wherever
    /// ItemEntityBase is the declared type, such as inside Children.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EvaluationEntity))]
    [KnownType(typeof(SensorgramEntity))]
    [KnownType(typeof(PlotEntity))]
    [KnownType(typeof(KineticsEntity))]
    [KnownType(typeof(ConcentrationEntity))]
    public class ItemEntityBase
    {
        /// <summary>
        /// DataContractSerializer does not run constructors, so this empty list exists only for
        /// objects built in code; after deserialization Children holds whatever the data supplied.
        /// </summary>
        public ItemEntityBase()
        {
            Children = new List<ItemEntityBase>();
        }

        [DataMember]
        public List<ItemEntityBase> Children { get;
            set; }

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
