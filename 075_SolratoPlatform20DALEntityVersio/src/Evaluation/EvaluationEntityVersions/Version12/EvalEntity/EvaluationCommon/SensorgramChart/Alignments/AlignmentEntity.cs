/*
 * Pairs an alignment type with the detail chosen for it, serialized as a data contract.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums;
using System;
using System.Runtime.Serialization;





namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    /// <summary>
    /// These KnownType entries let SelectedAlignmentDetailEntity hold a ReportPointDetailEntity or
    /// an InjectionDetailEntity, because the abstract base itself can never be instantiated.
    /// </summary>
    [DataContract]
    [KnownType(typeof(AlignmentDetailEntity))]
    [KnownType(typeof(ReportPointDetailEntity))]
    [KnownType(typeof(InjectionDetailEntity))]
    public class AlignmentEntity
    {
        [DataMember]
        public AlignmentType AlignmentType { get; set; }
        [DataMember]
        public AlignmentDetailEntity SelectedAlignmentDetailEntity { get; set; }
    }
}
