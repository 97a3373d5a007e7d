using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels
{
  /// <summary>
  /// Defines the different fit choices for a ModelParameter.
  /// They can either be fitted, having an initial value and varying in limits, or not varying at all, they are then constant, either having a value or not.
  /// </summary>
  [DataContract(Namespace = "")]
  public enum ParameterFitDal
  {
    /// <summary>
    /// The parameter is not fitted and is held constant. DataContract stores the member name, so
    /// names must not change.
    /// </summary>
    [EnumMember]
    Fixed,

    /// <summary>
    /// Fitted separately for each curve.
    /// </summary>
    [EnumMember]
    FitLocal,

    /// <summary>
    /// Fitted with one shared value across curves.
    /// </summary>
    [EnumMember]
    FitGlobal
  }
}
