/*
 * Serializable base for items that form a tree through the Children list, each carrying a name, an
 * active flag, a Guid identity and a published-procedure flag. The KnownType attributes name the
 * subclasses that may appear where this base type is declared, such as inside Children, so
 * DataContractSerializer can resolve them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Sensorgram;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon;

/// <summary>
/// Base class for all segments used in the UI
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
    /// Collection of child objects
    /// </summary>
    [DataMember]
    public List<ItemEntityBase> Children { get; set; }

    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public  bool IsActive { get; set; }

    /// <summary>
    /// Nothing here assigns Id; it keeps its default until a caller sets it.
    /// </summary>
    [DataMember]
    public Guid Id { get; set; }
    
    /// <summary>
    /// Informs whether the respective item is a published procedure containing GxP-static settings.
    /// </summary>
    [DataMember]
    public bool IsGxPPublishedProcedure { get; set; } = false;

    /// <summary>
    /// Every instance built with new starts with an empty, non-null Children list, so children can
    /// be added without a null check.
    /// </summary>
    public ItemEntityBase()
    {
        Children = new List<ItemEntityBase>();
    }
    
}
