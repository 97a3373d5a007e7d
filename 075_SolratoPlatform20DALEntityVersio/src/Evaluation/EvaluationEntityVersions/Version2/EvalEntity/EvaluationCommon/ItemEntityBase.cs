/*
 * Base node of a tree of evaluation items. Each item has a name, an active flag, a Guid and a list
 * of child items typed as this base class. The KnownType list lets the data contract serializer
 * read and write the evaluation, sensorgram, plot and kinetics entities when they appear in
 * Children.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Sensorgram;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon
{
    [DataContract]
    [KnownType(typeof (EvaluationEntity))]
    [KnownType(typeof (SensorgramEntity))]
    [KnownType(typeof (PlotEntity))]
    [KnownType(typeof (KineticsEntity))]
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
        /// Starts Children as an empty list, so an item built in code can take children at once
        /// without a null check.
        /// </summary>
        public ItemEntityBase()
        {
            Children = new List<ItemEntityBase>();
        }
    }
}
