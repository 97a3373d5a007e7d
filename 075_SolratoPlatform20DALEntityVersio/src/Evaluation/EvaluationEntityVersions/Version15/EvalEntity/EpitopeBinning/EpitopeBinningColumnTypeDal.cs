namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
  /// <summary>
  /// Column type for Epitope Binning column in Table Dashboard Element
  /// </summary>
  public enum EpitopeBinningColumnTypeDal
  {
    /// <summary>
    /// Primary Antibody
    /// </summary>
    PrimaryAntibody,

    /// <summary>
    /// Secondary Antibody
    /// </summary>
    SecondaryAntibody,

    /// <summary>
    /// Primary Antibody number
    /// </summary>
    PrimaryAntibodyNumber,

    /// <summary>
    /// Secondary Antibody number
    /// </summary>
    SecondaryAntibodyNumber,

    /// <summary>
    /// Antigen
    /// </summary>
    Antigen,

    /// <summary>
    /// Response in RU for Selected Antibody
    /// </summary>
    ResponseSelectedAntibody,

    /// <summary>
    /// Class Of Blocking 
    /// </summary>
    BlockingClass,

    /// <summary>
    /// BinNumber Primary Antibody
    /// </summary>
    BinNumberPrimaryAntibody,

    /// <summary>
    /// BinNumber Secondary Antibody
    /// </summary>
    BinNumberSecondaryAntibody,

    /// <summary>
    /// Subtracted Curves
    /// </summary>
    SubtractedCurves,

    /// <summary>
    /// Molar ratio Ag vs Ab1
    /// </summary>
    MolarRatioAgVsAb1,

    /// <summary>
    /// Molar ratio Ab1 vs Ag
    /// </summary>
    MolarRatioAb1VsAg,

    /// <summary>
    /// Molar ratio Ab2 vs Ag
    /// </summary>
    MolarRatioAb2VsAg,

    /// <summary>
    /// Molar ratio Ab2 vs Ab1
    /// </summary>
    MolarRatioAb2VsAb1,

    /// <summary>
    /// Molar ratio valence Ab1
    /// </summary>
    MolarRatioValenceAb1,

    /// <summary>
    /// Molar ratio valence Ag
    /// </summary>
    MolarRatioValenceAg
  }
}
