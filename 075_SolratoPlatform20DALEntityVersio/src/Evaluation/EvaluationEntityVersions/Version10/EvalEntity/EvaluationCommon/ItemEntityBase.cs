/*
 * Forms the base node of a serializable item tree: each item carries a name, an active flag, a
 * Guid and a list of child items of the same base type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Sensorgram;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// The KnownType entries let the data contract serializer accept these derived types wherever
    /// an ItemEntityBase is declared, such as inside Children.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EvaluationEntity))]
    [KnownType(typeof(SensorgramEntity))]
    [KnownType(typeof(PlotEntity))]
    [KnownType(typeof(KineticsEntity))]
    public class ItemEntityBase
    {
        [DataMember]
        public List<ItemEntityBase> Children { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public bool IsActive { get; set; }
        [DataMember]
        public Guid Id { get; set; }

        public ItemEntityBase()
        {
            // Children starts empty so a newly built item can take children without a null check.
            Children = new List<ItemEntityBase>();
        }
    }
}
