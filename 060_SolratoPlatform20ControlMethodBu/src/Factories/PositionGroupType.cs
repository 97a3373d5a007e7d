namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
  /// <summary>
  /// Represents the specific parts that allow to provide the same positioning inside a command
  /// </summary>
  public enum PositionGroupType
  {
    /// <summary>
    /// Standard position groups
    /// </summary>
    General,
    /// <summary>
    /// Predip position, which is called series 1.
    /// </summary>
    GeneralPredip,
    /// <summary>
    /// The polypart of a command that is used (normally hand-inject). This is needed to apply specific positioning management since the polypart is used n-times per command.
    /// </summary>
    GeneralPolyPart,
    /// <summary>
    /// Position for resuspension of cells for Loop-Mixing
    /// </summary>
    MixPosition,
    /// <summary>
    /// Solution for resuspension of cells for Loop-Mixing
    /// </summary>
    MixSolution,
    /// <summary>
    /// Series 1 position for resuspension of cells for Loop-Mixing
    /// </summary>
    MixSolutionPredip,
    /// <summary>
    /// Solution for surface preparation for Flanking Injection
    /// </summary>
    FlankingSolution, 
    /// <summary>
    /// Series 1 position for surface preparation for Flanking Injection
    /// </summary>
    FlankingSolutionPredip, 
    /// <summary>
    /// Solution definition being in use in Deposition & Capture & Clear Partially & Manual Deposition & ...
    /// </summary>
    DepositionSolution,
    /// <summary>
    /// Solution definition being in use in Elution & Capture & Clear Partially & Manual ...
    /// </summary>
    ElutionSolution,
    /// <summary>
    /// Solution definition being in use in Wash Step & Capture & Clear Partially & Manual ...
    /// </summary>
    WashSolution,
    /// <summary>
    /// Solution definition being used to describe the destination of the used sample at the manual run command
    /// </summary>
    ReturnPosition
  }
}
