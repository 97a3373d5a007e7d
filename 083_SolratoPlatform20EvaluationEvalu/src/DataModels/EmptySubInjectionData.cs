namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
  /// <summary>Sub injection data with emptiness check.</summary>
  public class EmptySubInjectionData : ISubInjectionData
  {
    #region Public Properties

    /// <inheritdoc/>
    public InjectionDataModelType InjectionType => InjectionDataModelType.None;

    /// <inheritdoc/>
    public string Solution => string.Empty;

    /// <inheritdoc/>
    public string Position => string.Empty;

    /// <inheritdoc/>
    public string PlateIdentity => string.Empty;

    /// <inheritdoc/>
    public ControlDataModelType ControlType => ControlDataModelType.None;

    /// <inheritdoc/>
    public float? Concentration => null;

    /// <inheritdoc/>
    public float? MolecularWeight => null;

    /// <inheritdoc/>
    public short? ContactTime => null;

    /// <inheritdoc/>
    public int? DepositionVolume => null;

    /// <inheritdoc/>
    public bool IsPositiveControlInject => false;

    /// <inheritdoc/>
    public bool IsNegativeControlInject => false;

    /// <inheritdoc/>
    public bool IsPositiveOrNegativeControlInject => IsPositiveControlInject || IsNegativeControlInject;

    /// <inheritdoc/>
    public bool IsBlankControlInject => false;

    /// <inheritdoc/>
    public bool IsConcentrationZeroInject => false;

    /// <inheritdoc/>
    public bool IsEmpty => true;

    #endregion Public Properties
  }
}
