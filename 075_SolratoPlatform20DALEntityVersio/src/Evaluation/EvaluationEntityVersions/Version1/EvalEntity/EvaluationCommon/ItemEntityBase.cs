/*
 * A serializable tree node with a name, an id and an active flag, holding its children as
 * base-typed references.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// These KnownType entries let the data contract serializer write and read the four listed
    /// subclasses where a Children element is typed as ItemEntityBase; a subclass not listed here
    /// cannot be serialized in that list.
    /// </summary>
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationEntity))]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Sensorgram.SensorgramEntity))]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.PlotEntity))]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings.KineticsEntity))]
    [DataContract]
    public class ItemEntityBase
    {
        /// <summary>
        /// Gives a new node an empty child list. The data contract serializer does not run
        /// constructors, so after reading, Children holds only what the data held.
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
