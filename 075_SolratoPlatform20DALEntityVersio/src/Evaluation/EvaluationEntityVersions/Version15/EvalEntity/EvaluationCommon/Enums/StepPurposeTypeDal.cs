using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums
{
  /// <summary>
  /// Defines the purpose that a step has within a cycle.
  /// </summary>
  [DataContract]
  public enum StepPurposeTypeDal
  {
    /// <summary>
    /// default value if none is set in method.
    /// </summary>
    [EnumMember]
    None,

    /// <summary>
    /// The step is a startup step.
    /// </summary>
    [EnumMember]
    Startup,

    /// <summary>
    /// The step is a analysis step.
    /// </summary>
    [EnumMember]
    Analysis,

    /// <summary>
    /// The step is a solvent correction step.
    /// </summary>
    [EnumMember]
    SolventCorrection,

    /// <summary>
    /// The step is a rmax/control step.
    /// </summary>
    [EnumMember]
    RmaxControl,

    /// <summary>
    /// The step is a channel normalization step.
    /// </summary>
    [EnumMember]
    ChannelNormalization,

    /// <summary>
    /// The step is a conditioning step.
    /// </summary>
    [EnumMember]
    Conditioning,

    /// <summary>
    /// The step is a general step.
    /// </summary>
    [EnumMember]
    General,

    /// <summary>
    /// The step is a immobilization step.
    /// </summary>
    [EnumMember]
    Immobilization,

    /// <summary>
    /// The step is a calibration step.
    /// </summary>
    [EnumMember]
    Calibration
  }
}
