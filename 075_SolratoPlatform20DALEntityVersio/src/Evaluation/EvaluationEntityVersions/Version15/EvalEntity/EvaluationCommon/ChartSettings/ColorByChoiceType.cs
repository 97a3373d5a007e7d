namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ChartSettings
{
  /// <summary>
  /// Defines the color by objects for the Metadata Table
  /// </summary>
  public enum ColorByChoiceType
  {
    /// <summary>
    /// Analysis Step Purpose
    /// </summary>
    ColorByAnalysisStepPurposeChoice,

    /// <summary>
    /// Channel
    /// </summary>
    ColorByChannelChoice,

    /// <summary>
    /// Curve
    /// </summary>
    ColorByCurveChoice,

    /// <summary>
    /// Curve Type
    /// </summary>
    ColorByCurveTypeChoice,

    /// <summary>
    /// Control Type
    /// </summary>
    ColorByControlTypeChoice,

    /// <summary>
    /// Cycle
    /// </summary>
    ColorByCycleChoice,

    /// <summary>
    /// Ligand
    /// </summary>
    ColorByLigandChoice,

    /// <summary>
    /// Solution
    /// </summary>
    ColorBySampleChoice,

    /// <summary>
    /// Concentration
    /// </summary>
    ColorByConcentration,

    /// <summary>
    /// Molecular Weight
    /// </summary>
    ColorByMolecularWeight,

    /// <summary>
    /// Binding Behavior Markers
    /// </summary>
    ColorByBindingBehaviorMarkers
  }
}
