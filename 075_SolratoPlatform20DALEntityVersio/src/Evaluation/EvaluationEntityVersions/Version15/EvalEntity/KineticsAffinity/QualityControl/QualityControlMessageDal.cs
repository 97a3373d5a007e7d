namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.QualityControl
{
  /// <summary>
  /// Enumeration/Messages for quality control objects.
  /// </summary>
  public enum QualityControlMessageDal
  {
    /// <summary>
    /// No message
    /// </summary>
    None,

    /// <summary>
    /// kineticsresult Ka and Kd is okay
    /// </summary>
    KaAndKdOkay,

    /// <summary>
    /// kineticsresult Ka is approaching
    /// </summary>
    KaApproaching,

    /// <summary>
    /// kineticsresult Kd is approaching
    /// </summary>
    KdApproaching,

    /// <summary>
    /// kineticsresult Ka and Kd is approaching
    /// </summary>
    KaAndKdApproaching,

    /// <summary>
    /// kineticsresult Ka is outside
    /// </summary>
    KaOutside,

    /// <summary>
    /// kineticsresult Kd outside
    /// </summary>
    KdOutside,

    /// <summary>
    /// kineticsresult Ka and Kd outside
    /// </summary>
    KaAndKdOutside,

    /// <summary>
    /// kineticsresult Ka approaching and Kd outside
    /// </summary>
    KaApproachingKdOutside,

    /// <summary>
    /// kineticsresult Ka outside and Kd approaching
    /// </summary>
    KaOutsideKdApproaching,

    /// <summary>
    /// kineticsresult RI is okay
    /// </summary>
    RiOkay,

    /// <summary>
    /// kineticsresult RI is too large
    /// </summary>
    RiTooLarge,

    /// <summary>
    /// kineticsresult RI is constant.
    /// </summary>
    RiConstant,

    /// <summary>
    /// kineticsresult U calculation failed
    /// </summary>
    UValueFailed,

    /// <summary>
    /// kineticsresult U value unique for the selected fit
    /// </summary>
    UValueUnique,

    /// <summary>
    /// kineticsresult U value difficult to evaluate for the selected fit
    /// </summary>
    UValueDifficult,

    /// <summary>
    /// kineticsresult U value outside threshold for the selected fit
    /// </summary>
    UValueOutside,

    /// <summary>
    /// advice regarding extending the dissociation phase
    /// </summary>
    UValueExtendDissociation,

    /// <summary>
    /// advice regarding immobilising less ligand
    /// </summary>
    UValueImmobilizeLessLigand,

    /// <summary>
    /// advice regarding manipulating the analyte concentration
    /// </summary>
    UValueIncreaseAnalyteConcentration,

    /// <summary>
    /// Advice regarding high curvature in the dissociation phase
    /// </summary>
    CurvatureAdvice,

    /// <summary>
    /// Advice regarding residuals
    /// </summary>
    ResidualsAdvice
  }
}
