/*
 * Serializable base for the items of an evaluation tree. Each item carries an id, a name and
 * flags, and holds its child items, which may be any of the listed derived entity types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Sensorgram;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// The KnownType entries let DataContractSerializer read and write derived items stored in the
    /// base-typed Children list.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EvaluationEntity))]
    [KnownType(typeof(SensorgramEntity))]
    [KnownType(typeof(PlotEntity))]
    [KnownType(typeof(KineticsEntity))]
    [KnownType(typeof(ConcentrationEntity))]
    [KnownType(typeof(EpitopeBinningEntity))]
    public class ItemEntityBase
    {
        /// <summary>
        /// Children starts empty so items can be added at once; DataContractSerializer does not run
        /// this constructor when reading.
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

        [DataMember]
        public bool IsGxPPublishedProcedure { get; set; }
    }
}
