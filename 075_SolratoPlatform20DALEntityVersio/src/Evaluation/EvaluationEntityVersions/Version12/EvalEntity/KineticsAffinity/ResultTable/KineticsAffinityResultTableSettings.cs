/*
 * Declares the general and quality columns of a result table as data contract enums, so each
 * member is serialized by name under an empty XML namespace.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable
{
  /// <summary>
  /// A member added without EnumMember would fail to serialize with the data contract serializer.
  /// </summary>
  [DataContract(Namespace = "")]
  public enum GeneralColumnDal
  {
    [EnumMember]
    Run,
    [EnumMember]
    SeriesName,
    [EnumMember]
    Channel,
    [EnumMember]
    KineticsModelName,
    [EnumMember]
    AffinityModelName,
    [EnumMember]
    CurveMarkers,
    [EnumMember]
    ImmobilizedLigand,
    [EnumMember]
    ImmobilizedLigandLevel,
    [EnumMember]
    Temperature,
    [EnumMember]
    CyclePurpose,
    [EnumMember]
    AcceptState,
    [EnumMember]
    ControlRmax,
    [EnumMember]
    ControlMolecularWeight,
    [EnumMember]
    FlowCell
  }

  [DataContract(Namespace = "")]
  public enum QualityColumnDal
  {
    [EnumMember]
    KineticsChi2,
    [EnumMember]
    AffinityChi2

  }
}
