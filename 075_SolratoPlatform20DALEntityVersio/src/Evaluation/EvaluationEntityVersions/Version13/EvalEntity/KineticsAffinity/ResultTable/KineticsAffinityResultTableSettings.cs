/*
 * Declares result table general and quality columns as data contract enums with an empty XML
 * namespace, so members are written by name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable
{
  /// <summary>
  /// Fourteen columns, Run 0 to FlowCell 13; renaming one changes its serialized form.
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

  /// <summary>
  /// KineticsChi2 is 0, AffinityChi2 1.
  /// </summary>
  [DataContract(Namespace = "")]
  public enum QualityColumnDal
  {
    [EnumMember]
    KineticsChi2,
    [EnumMember]
    AffinityChi2
  }
}
