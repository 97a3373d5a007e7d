/*
 * Defines the data-contract base for items that form a tree through Children. Each item has a
 * name, an active flag, a Guid identity and a published-procedure flag. Evaluation, sensorgram,
 * plot, kinetics and concentration entities are declared as known subtypes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// These KnownType entries let the serializer accept the derived entities wherever an
    /// ItemEntityBase is declared, including inside Children. A subclass that is stored there but
    /// not listed cannot be serialized.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EvaluationEntity))]
    [KnownType(typeof(SensorgramEntity))]
    [KnownType(typeof(PlotEntity))]
    [KnownType(typeof(KineticsEntity))]
    [KnownType(typeof(ConcentrationEntity))]
    public class ItemEntityBase
    {
        [DataMember]
        public List<ItemEntityBase> Children { get; set; }

        [DataMember]
        public string Name { get; set;  }


        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public Guid Id { get; set; }


        [DataMember]
        public bool IsGxPPublishedProcedure { get; set; }


        public ItemEntityBase()
        {
            // Children starts empty so callers can add to it without a null check.
            // DataContractSerializer does not run this constructor, so a deserialized item whose
            // data lacks Children keeps it null.
            Children = new List<ItemEntityBase>();
        }

    }
}
