namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
    using Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
    using Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
    using Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
    using Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram;

    /// <summary>
    /// Evaluation item class. Handles all Evaluation Items.
    /// </summary>
    [DataContract]
    public class EvaluationItemEntity : ItemEntityBase
    {
        /// <summary>
        /// Gets or sets a value indicating whether hasPendingReportPointEditUpdates
        /// </summary>
        [DataMember]
        public bool HasPendingReportPointEditUpdates { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether hasPendingVariableEditUpdates
        /// </summary>
        [DataMember]
        public bool HasPendingVariableEditUpdates { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether hasPendingEvaluationRunPropertiesEditUpdates
        /// </summary>
        [DataMember]
        public bool HasPendingEvaluationRunPropertiesEditUpdates { get; set; }
    }

    /// <summary>
    /// Base entity item class.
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
        /// Gets or sets children.
        /// </summary>
        [DataMember]
        public List<ItemEntityBase> Children { get; set; }

        /// <summary>
        /// Gets or sets name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets isActive.
        /// </summary>
        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets id.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets isGxPPublishedProcedure.
        /// </summary>
        [DataMember]
        public bool IsGxPPublishedProcedure { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemEntityBase" /> class.
        /// </summary>
        public ItemEntityBase()
        {
            // Children starts out as an empty list so callers can add to it without a null check.
            // A deserializer that does not run constructors may still leave it null.
            Children = new List<ItemEntityBase>();
        }
    }
}
