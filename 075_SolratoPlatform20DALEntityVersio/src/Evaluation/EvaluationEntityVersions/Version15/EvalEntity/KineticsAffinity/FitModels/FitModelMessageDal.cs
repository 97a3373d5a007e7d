namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels
{
  /// <summary>
  /// Enumeration/Messages for FitModel objects.
  /// </summary>
  public enum FitModelMessageDal
  {
    /// <summary>
    /// no message, no fit performed
    /// </summary>
    None,

    /// <summary>
    /// initial value missing
    /// </summary>
    InitialValueMissing,

    /// <summary>
    /// no succesful fit performed
    /// </summary>
    CalculationError,

    /// <summary>
    /// no curves or cycles included
    /// </summary>
    NoCurvesIncluded,

    /// <summary>
    /// more than 3 Parameters in model
    /// </summary>
    TooManyParameters,

    /// <summary>
    /// more than 24 curves included
    /// </summary>
    TooManyCurves,

    /// <summary>
    /// too many iterations during fit
    /// </summary>
    TooManyIterations,

    /// <summary>
    /// min 3 concentrations needed for fit possibility
    /// </summary>
    ThreeConcentrationsRequired,

    /// <summary>
    /// min 3 concentrations needed for each rmax for all curves included
    /// </summary>
    ThreeConcentrationsRequiredForEachRmax,

    /// <summary>
    /// min 3 concentrations needed for each cycle for all curves included
    /// </summary>
    ThreeConcentrationsRequiredForEachCycle
  }
}
