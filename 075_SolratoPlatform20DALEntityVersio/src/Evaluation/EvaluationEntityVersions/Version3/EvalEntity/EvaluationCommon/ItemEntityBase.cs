/*
 * Base node of a serializable item tree, with a Guid Id, Name, active flag and child list. The
 * KnownType attributes let DataContractSerializer store the listed subclasses in Children.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon
{
    [DataContract]
    [KnownType(typeof (EvaluationEntity))]
    [KnownType(typeof (Sensorgram.SensorgramEntity))]
    [KnownType(typeof (Plot.PlotEntity))]
    [KnownType(typeof (KineticsAffinity.Settings.KineticsEntity))]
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

        /// <summary>
        /// DataContractSerializer skips constructors, so a deserialized Children comes only from
        /// the data.
        /// </summary>
        public ItemEntityBase()
        {
            Children = new List<ItemEntityBase>();
        }
    }
}
