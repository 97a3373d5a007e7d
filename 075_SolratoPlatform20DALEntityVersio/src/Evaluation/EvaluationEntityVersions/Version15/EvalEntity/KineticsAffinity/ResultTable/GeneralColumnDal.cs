using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable
{
  /// <summary>
  /// Represents all available and fixed columns for the general section in the result table.
  /// </summary>
  [DataContract(Namespace = "")]
  public enum GeneralColumnDal
  {
    /// <summary>
    /// Represents the 'Run' column in the general section.
    /// </summary>
    [EnumMember]
    Run,

    /// <summary>
    /// Represents the 'SeriesName' column in the repsonse section.
    /// </summary>
    [EnumMember]
    SeriesName,

    /// <summary>
    /// Represents the 'Channel' column in the repsonse section.
    /// </summary>
    [EnumMember]
    Channel,

    /// <summary>
    /// Represents the 'KineticsModelName' column in the repsonse section.
    /// </summary>
    [EnumMember]
    KineticsModelName,

    /// <summary>
    /// Represents the 'AffinityModelName' column in the repsonse section.
    /// </summary>
    [EnumMember]
    AffinityModelName,

    /// <summary>
    /// Represents the 'CurveMarkers' column in the repsonse section.
    /// </summary>
    [EnumMember]
    CurveMarkers,

    /// <summary>
    /// Represents the 'ImmobilizedLigand' column in the repsonse section.
    /// </summary>
    [EnumMember]
    ImmobilizedLigand,

    /// <summary>
    /// Represents the 'ImmobilizedLigandLevel' column in the repsonse section.
    /// </summary>
    [EnumMember]
    ImmobilizedLigandLevel,

    /// <summary>
    /// Represents the 'Temperature' column in the repsonse section. NB, not currently used.
    /// </summary>
    [EnumMember]
    Temperature,

    /// <summary>
    /// Represents the 'Cycle Purpose' column in the repsonse section. NB, not currently used.
    /// </summary>
    [EnumMember]
    CyclePurpose,

    /// <summary>
    /// Represents the 'AcceptState' column in the repsonse section. NB, not currently used.
    /// </summary>
    [EnumMember]
    AcceptState,

    /// <summary>
    /// Represents the 'ControlRmax' column in the repsonse section. NB, not currently used.
    /// </summary>
    [EnumMember]
    ControlRmax,

    /// <summary>
    /// Represents the 'ControlMolecularWeight' column in the repsonse section. NB, not currently used.
    /// </summary>
    [EnumMember]
    ControlMolecularWeight,

    /// <summary>
    /// Represents the 'FlowCell' column in the repsonse section.
    /// </summary>
    [EnumMember]
    FlowCell,

    /// <summary>
    /// Represents the 'ImmobilizedLigandMolecularWeight' column in the repsonse section.
    /// </summary>
    [EnumMember]
    ImmobilizedLigandMolecularWeight
  }
}
