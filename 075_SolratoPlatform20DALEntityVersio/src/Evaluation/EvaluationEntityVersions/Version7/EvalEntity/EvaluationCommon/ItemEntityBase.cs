/*
 * Base node of a serializable item tree, where each item carries a name, an active flag, a Guid id
 * and its child items. The KnownType attributes let the data contract serializer accept the four
 * listed derived types inside Children.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Sensorgram;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon
{
    [DataContract]
    [KnownType(typeof(EvaluationEntity))]
    [KnownType(typeof(SensorgramEntity))]
    [KnownType(typeof(PlotEntity))]
    [KnownType(typeof(KineticsEntity))]
    public class ItemEntityBase
    {
        public ItemEntityBase()
        {
            // The list starts empty only for objects built with new; the data contract serializer
            // does not run constructors, so a deserialized item gets whatever Children the data
            // holds.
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
