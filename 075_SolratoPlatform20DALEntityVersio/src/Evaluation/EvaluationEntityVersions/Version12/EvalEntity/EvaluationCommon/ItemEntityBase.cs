using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// Base class for all item entities.
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    [DataContract]
    [KnownType(typeof(EvaluationEntity))]
    [KnownType(typeof(SensorgramEntity))]
    [KnownType(typeof(PlotEntity))]
    [KnownType(typeof(KineticsEntity))]
    [KnownType(typeof(ConcentrationEntity))]
    public class ItemEntityBase
    {
        /// <summary>
        /// ctor
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public ItemEntityBase()
        {
            // Children starts empty so a tree can be built without null checks. During
            // data-contract deserialization the constructor is not run, so a stream that lacks
            // Children leaves it null.
            Children = new List<ItemEntityBase>();
        }

        /// <summary>
        /// Gets or sets a list of child entities.
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        [DataMember]
        public List<ItemEntityBase> Children { get; set; }

        /// <summary>
        /// Gets or sets the name of the entity.
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the entity is active, used for on/off switchin in the UI.
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>
        /// The unique ID of this evaluation item Entity
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// True if the evaluation was imported as a published procedure
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        [DataMember]
        public bool IsGxPPublishedProcedure { get; set; }
    }
}
