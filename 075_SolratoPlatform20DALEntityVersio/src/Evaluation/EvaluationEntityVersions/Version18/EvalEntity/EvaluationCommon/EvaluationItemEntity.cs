using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon;

/// <summary>
/// Serialized item that also records which kinds of edits are still pending; all three flags start
/// false.
/// </summary>
[DataContract]
public class EvaluationItemEntity : ItemEntityBase
{
    /// <summary>
    /// Gets or sets a value indicating whether this entity has pending report point edit changes.
    /// </summary>
    [DataMember]
    public bool HasPendingReportPointEditUpdates { get; set; } = false;

    /// <summary>
    /// Gets or sets a value indicating whether this entity has pending variable edit changes.
    /// </summary>
    [DataMember]
    public bool HasPendingVariableEditUpdates { get; set; } = false;
    
    /// <summary>
    /// Gets or sets a value indicating whether this entity has pending evaluation run properties edit changes.
    /// </summary>
    [DataMember]
    public bool HasPendingEvaluationRunPropertiesEditUpdates { get; set; } = false;
    
}
