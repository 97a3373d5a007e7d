/*
 * Holds one alignment detail plus report point keys grouped by curve type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;

/// <summary>
/// The KnownType entries let the serializer read AlignmentDetail, declared as the abstract base, as
/// a manual or auto alignment.
/// </summary>
[DataContract]
[KnownType(typeof(ManualAlignmentEntity))]
[KnownType(typeof(AutoAlignmentEntity))]
public class AlignmentsEntity
{
    [DataMember]
    public AlignmentDetailEntity AlignmentDetail { get; set; }
    
    [DataMember]
    public Dictionary<CurveTypeDal, List<ReportPointKeyEntity>> ReportPoints { get; set; }
}

/// <summary>
/// Adds no members; its type alone marks the detail as manual.
/// </summary>
[DataContract]
public class ManualAlignmentEntity: AlignmentDetailEntity
{
}
